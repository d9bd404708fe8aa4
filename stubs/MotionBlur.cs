// Stand-in for the MotionBlur image effect: a behaviour that can be enabled; nothing is rendered.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
