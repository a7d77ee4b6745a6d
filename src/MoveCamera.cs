/*
 * Base for camera movers. It holds rotation angles, sensitivity and a sliding window of recent
 * input deltas for subclasses to use. Start creates the delta list and, outside the Windows and
 * macOS editors, divides sensitivity by the screen size in inches. makeAverageDeltaPosition and
 * clearDeltaPositions therefore need Start to have run first. The helpers smooth input, clamp the
 * vertical angle to a range that may wrap past 0 degrees, and shift angles back into 0 to 360.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveCamera : MonoBehaviour
{
	public bool sensitivityScreenDependant = true;
	public float sensitivityX = 1.0f;
	public float sensitivityY = 1.0f;
	public bool sensitivityTimeDependant;
	public float minimumY = 0.0f;
	public float maximumY = 30.0f;
	
	protected float rotationX = 0.0f;
	protected float rotationY = 0.0f;
	protected float prevRotationX = 0.0f;
	protected float prevRotationY = 0.0f;
	protected float startRotationX = 0.0f;
	protected float startRotationY = 0.0f;
	protected float targetRotationX = 0.0f;
	protected float targetRotationY = 0.0f;
	public Transform camTransform;
	public bool shouldSmoothRotation;
	public int maxPositions = 10;
	protected List<Vector2> deltaPositions;
	protected Vector2 avgDeltaPosition;
	public bool shouldProcessLastMove;

	protected void Start ()
	{
		deltaPositions = new List<Vector2> ();
		if (sensitivityScreenDependant) {
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
				return;
			}
			float screenDpi = Screen.dpi;
			// Clamps dpi to 1..1000, so a dpi of 0 cannot cause a division by zero below.
			if (screenDpi > 1000f) {
				screenDpi = 1000;
			} else if (screenDpi < 1) {
				screenDpi = 1;
			}
			
			float virtualWidth = Screen.width / screenDpi;
			float virtualHeight = Screen.height / screenDpi;
			
			// Example: a 1080 px wide screen at 360 dpi is 3 inches wide, so a sensitivityX of 1
			// becomes about 0.333.
			sensitivityX = sensitivityX / virtualWidth;
			sensitivityY = sensitivityY / virtualHeight;
		}
	}

	public void toggleActive(bool isActive){
		camTransform.camera.enabled = isActive;
		AudioListener al = camTransform.GetComponent<AudioListener>();
		if (al) {
			al.enabled = isActive;
		}
	}
	
	public void correctSensitivity ()
	{
		// Scales to an 800x480 reference: on a 1600 px wide screen sensitivityX halves; each call
		// scales again.
		sensitivityX = sensitivityX * 800 / Screen.width;
		sensitivityY = sensitivityY * 480 / Screen.height;
	}
	
	public void makeAverageDeltaPosition (Vector2 deltaPosition)
	{
		if (deltaPositions.Count >= maxPositions) {
			deltaPositions.RemoveAt (0);
		}
		deltaPositions.Add (deltaPosition);
		avgDeltaPosition = Vector2.zero;
		foreach (Vector2 deltaPos in deltaPositions) {
			avgDeltaPosition += deltaPos;
		}
		// Short histories are damped: one delta is scaled by 0.7*0.5 = 0.35, two by 0.56 and three
		// by 0.7.
		avgDeltaPosition = avgDeltaPosition / deltaPositions.Count;
		if (deltaPositions.Count < 4) {
			avgDeltaPosition *= 0.7f;
			if (deltaPositions.Count == 2) {
				avgDeltaPosition *= 0.8f;
			} else if (deltaPositions.Count == 1) {
				avgDeltaPosition *= 0.5f;
			}
		}
	}
	
	public void clearDeltaPositions(){
		avgDeltaPosition = Vector2.zero;
		deltaPositions.Clear ();
	}
	
	public void correctRotationBoundaries ()
	{
		if (minimumY < 0) {
			if (maximumY > 0) {
				// With a negative minimum the allowed range wraps around 0, e.g. -20..30 means
				// 340..360 or 0..30. An angle in the gap snaps to the nearer bound, so 200 (140
				// from 340, 170 from 30) becomes minimumY, -20.
				if (rotationY < 360 + minimumY && rotationY > maximumY) {
					if (360 + minimumY - rotationY > (rotationY - maximumY)) {
						rotationY = maximumY;
					} else {
						rotationY = minimumY;
					}
				}
			} else {
				// Both bounds are negative here, so the angle is read as rotationY - 360; with a
				// range of -40..-10, 300 becomes 320.
				if (rotationY - 360 < minimumY) {
					rotationY = minimumY + 360;
				} else if (rotationY - 360 > maximumY) {
					rotationY = maximumY + 360;
				}
			}
		} else {
			if (rotationY < minimumY) {
				rotationY = minimumY;
			} else if (rotationY > maximumY) {
				rotationY = maximumY;
			}
		}
	}
	
	public void keepRotationReadable ()
	{
		// Shifts by one turn, e.g. 370 to 10 and -5 to 355.
		if (rotationX > 360) {
			rotationX -= 360;
		}
		if (rotationX < 0) {
			rotationX += 360;
		}
		if (rotationY > 360) {
			rotationY -= 360;
		}
		if (rotationY < 0) {
			rotationY += 360;
		}
	}
}
