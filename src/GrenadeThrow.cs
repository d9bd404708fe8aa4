/*
 * Spawns a grenade held motionless at throwPos, counts it down on a UI text, and later releases
 * and pushes it along this object's forward direction. createGrenade must run before throwGrenade,
 * since the grenade field carries the held grenade between the two calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrenadeThrow : MonoBehaviour
{
    public GameObject grenadePref;
    public Text grenadeText;
    GameObject grenade;
    public Transform throwPos;
    public int amount = 2;
    public float throwPower = 300f;

    void Start()
    {
        // Resets to 2 on start, overriding any Inspector value.
        amount = 2;
        updateText();
    }

    void updateText()
    {
        grenadeText.text = amount.ToString();
    }

    public void createGrenade()
    {
        if (amount > 0)
        {
            print("create grenade");
            grenade = Instantiate(grenadePref, throwPos.position, Quaternion.identity) as GameObject;
            grenade.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            amount--;
            updateText();
        }
        else
        {
            // With no grenades left, clearing the field makes throwGrenade do nothing.
            grenade = null;
        }
    }

    public void throwGrenade()
    {
        if (grenade != null)
        {
            grenade.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            grenade.GetComponent<Rigidbody>().AddForce(transform.forward * throwPower);
        }
    }
}
