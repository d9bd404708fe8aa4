// Stand-in for the FPS player kit: only the members that the game's scripts use, written from those uses.
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public static InputControl instance;
    public static bool lockControls;
    public static bool isPickable;
    public float moveX;
    public float moveY;

    void Awake()
    {
        instance = this;
    }
}

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int currentWeapon;
}

public class WeaponBehavior : MonoBehaviour
{
    public int bulletsLeft;
    public int ammo;
    public int bulletsToReload;
}

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool crouched;
}

public class ExplosiveObject : MonoBehaviour
{
    public float hitPoints = 100;

    public void ApplyDamage(float damage)
    {
        hitPoints -= damage;
        if (hitPoints <= 0)
        {
            print(gameObject.name + " explodes");
            Destroy(gameObject);
        }
    }
}
