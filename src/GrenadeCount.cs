using UnityEngine;
using System.Collections;

public class GrenadeCount : MonoBehaviour
{
    ExplosiveObject EO;
    public float grenadeCount;

    // Use this for initialization
    void Start()
    {
        EO = GetComponent<ExplosiveObject>();
        StartCoroutine(wait());
    }

    /// <summary>
    /// Three seconds after spawning, applies grenadeCount as damage to this object's
    /// ExplosiveObject.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(3);
        EO.ApplyDamage(grenadeCount);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
