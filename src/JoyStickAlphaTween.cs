/*
 * Fades an EasyJoystick's area and touch colours between opaque and transparent over fadeDuration
 * seconds of unscaled time, so fades still run while Time.timeScale is 0. fade starts a tween that
 * Update advances; a finished fade-out disables the joystick, and a fade-in enables it first.
 */
using UnityEngine;

public class JoyStickAlphaTween : MonoBehaviour 
{    
	private EasyJoystick joystick;
	bool fadeAnimation = false;
	float fadeValue;
	float currentTime = 0;
	float fromValue;

	public float fadeDuration = 1;
	bool fadeOut = true;
	float toValue = 1;

	void Awake()
	{
		joystick = this.GetComponent<EasyJoystick>();
	}

	void Start () 
	{
	}

	void Update()
	{
		if (fadeAnimation)
		{
			fadeValue = Mathf.Lerp(fromValue, toValue, currentTime);
			
			joystick.areaColor.a = fadeValue;
			joystick.touchColor.a = fadeValue;
			
			currentTime += Time.unscaledDeltaTime / fadeDuration;
			if (currentTime >= 1)
			{
				// The alpha above was set before time advanced, so the fade ends on its target here.
				joystick.areaColor.a = toValue;
				joystick.touchColor.a = toValue;
				fadeAnimation = false;
				if (fadeOut)
					joystick.enabled = false;
			}
		}
	}

	public void fade(bool fadeOut)
	{
		// fadeOut starts true, so a first fade(true) is ignored; reversing mid-fade restarts from
		// the full start value.
		if (this.fadeOut == fadeOut)
			return;

		currentTime = 0;
		fadeAnimation = true;

		this.fadeOut = fadeOut;

		if (fadeOut)
		{
			fromValue = 1;
			toValue = 0;
		}
		else
		{
			joystick.enabled = true;
			fromValue = 0;
			toValue = 1;
		}
	}
}
