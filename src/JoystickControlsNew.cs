/*
 * On Android, while controls are not locked, copies the movement joystick's axes into InputControl
 * every frame. In scenes 5, 6, 8 and 11 the horizontal axis is used as is; in every other scene it
 * is negated.
 */
using UnityEngine;

public class JoystickControlsNew : MonoBehaviour
{


	public CNAbstractController MovementJoystick;


	public InputControl inputControl;
	
	void Start ()
	{

    }
	
	void Update ()
	{

		if (Application.platform == RuntimePlatform.Android && !InputControl.lockControls) {

            if (Application.loadedLevel == 5 || Application.loadedLevel == 6 || Application.loadedLevel == 8 || Application.loadedLevel == 11) {
                inputControl.moveX = MovementJoystick.GetAxis ("Horizontal");
                inputControl.moveY = MovementJoystick.GetAxis ("Vertical");
            } else {
                inputControl.moveX = -MovementJoystick.GetAxis ("Horizontal");
                inputControl.moveY = MovementJoystick.GetAxis ("Vertical");
            }
        }
	}
}
