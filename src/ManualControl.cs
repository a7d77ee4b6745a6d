using UnityEngine;

public class ManualControl : MonoBehaviour
{

	public EasyJoystick Joystick;

	void Update ()
	{		// Don't bother if there isn't a joystick in the scene.

		// Keyboard axes drive the joystick only in the Windows player; elsewhere it is left
		// untouched.
		if (Application.platform == RuntimePlatform.WindowsPlayer) {
			if (Joystick != null) {
				// Hide the joystick. Comment this line to show it.
				Joystick.visible = false;
				// Axis values lie in -1 to 1 and are passed to On_Manual every frame.
				Joystick.On_Manual (new Vector2 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical")));


			}
		}
	}
}
