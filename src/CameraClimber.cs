/*
 * Holds two static climbing flags shared across scripts and no instance state.
 */
using UnityEngine;

public class CameraClimber : MonoBehaviour
{
    public static bool canClimb;
    public static bool climbNow;
}
