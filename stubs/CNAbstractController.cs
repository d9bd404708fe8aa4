// Stand-in for the touch joystick package's controller: the stick's axes are two public fields that the
// start sets in place of a finger.
using UnityEngine;

public class CNAbstractController : MonoBehaviour
{
    public float horizontal;
    public float vertical;

    public float GetAxis(string axisName)
    {
        return axisName == "Horizontal" ? horizontal : vertical;
    }
}
