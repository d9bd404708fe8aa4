/*
 * Turns this object about its vertical axis so its back (-forward) faces the Player-tagged object,
 * which Awake sets as the only target.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{

    public Transform[] target;
    int index;
    // Update is called once per frame
    void Update()
    {
        if (!target[index])
        {
            // A destroyed target advances the index, wrapping with the array length.
            index = (index + 1) % target.Length;
        }
        else
        {
            transform.rotation = Quaternion.FromToRotation(-Vector3.forward,
                (new Vector3(target[index].position.x, transform.position.y, target[index].position.z) - transform.position).normalized);
        }
    }

    void Awake()
    {
        if (target.Length >= 0)
        {
            target = new Transform[1];
            target[0] = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }
}
