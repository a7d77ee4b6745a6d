using UnityEngine;

/// <summary>
/// Picks joystick sizes from the physical screen diagonal; between the two thresholds the inspector
/// values on the joystick stay unchanged.
/// </summary>
public class JoyStickScale : MonoBehaviour {

	//joystick parameters for specific screen sizes
	public double TabletInchSizeThreshold = 8;
	public float TabletAreaRadius = 100;
	public float TabletTouchRadius = 90;
	public Vector2 TabletOffset;

	public double SmallPhoneInchSizeThreshold = 4.6;
	public float SmallPhoneAreaRadius = 140;
	public float SmallPhoneTouchRadius = 115;
	public Vector2 SmallPhoneOffset;

	EasyJoystick joystick;

	void Awake()
	{
		joystick = GetComponent<EasyJoystick>();
	}

	void Start()
	{
		// Screen.dpi can be 0 when unknown, which makes these sizes infinite or NaN; then neither
		// branch below applies and the defaults are kept.
		float widthInInch = Screen.width / Screen.dpi;
		float heightInInch = Screen.height / Screen.dpi;
		// Diagonal in inches, e.g. 1920x1080 at 400 dpi gives 4.8 by 2.7, about 5.5 inches.
		double diagonal = Mathf.Sqrt(Mathf.Pow(widthInInch, 2) + Mathf.Pow(heightInInch, 2));

		if (Screen.dpi > 0 && diagonal > TabletInchSizeThreshold)
		{
			joystick.ZoneRadius = TabletAreaRadius;
			joystick.TouchSize = TabletTouchRadius;
			joystick.JoystickPositionOffset = TabletOffset;
		}
		else if (diagonal < SmallPhoneInchSizeThreshold)
		{
			joystick.ZoneRadius = SmallPhoneAreaRadius;
			joystick.TouchSize = SmallPhoneTouchRadius;
			joystick.JoystickPositionOffset = SmallPhoneOffset;
		}
	}
}
