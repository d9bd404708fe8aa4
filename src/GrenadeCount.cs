using UnityEngine;
using System.Collections;

public class GrenadeCount : MonoBehaviour
{
    ExplosiveObject explosiveObject;
    public float grenadeCount;

    // Use this for initialization
    void Start()
    {
        explosiveObject = GetComponent<ExplosiveObject>();
        StartCoroutine(DamageAfterDelay());
    }

    /// <summary>
    /// Three seconds after spawning, applies grenadeCount as damage to this object's
    /// ExplosiveObject.
    /// </summary>
    IEnumerator DamageAfterDelay()
    {
        yield return new WaitForSeconds(3);
        explosiveObject.ApplyDamage(grenadeCount);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
