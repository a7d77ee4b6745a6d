/*
 * Maps touch, swipe and joystick events onto InputController: finger drags and swipes pass their
 * per-frame delta to camera rotation, joystick values go to movement, and taps or the jump button
 * become jumps.
 */
using UnityEngine;

public class TouchBindings : MonoBehaviour {
    public InputController inputController; //set it in inspector
	
    public float doubleJumpTime = 0.3f;
    float lastJumpTime = -50;

    public void touchDown(Gesture gesture)
    {
    }

    public void touchStay(Gesture gesture)
    {
        inputController.processSwipe(gesture.deltaPosition);
    }

    public void touchUp(Gesture gesture)
    {
        inputController.endSwipeWithValue(gesture.deltaPosition);
    }

    public void swipeDown(Gesture gesture)
    {
        inputController.processSwipe(gesture.deltaPosition);
    }

	public void buttonJumpDown()
	{

        // Unlike the keyboard and GUI versions there is no enable flag: a press within
        // doubleJumpTime of the last single jump, say at 5.2 after 5.0 with 0.3, always double
        // jumps, and the reset to -50 makes the next press single.
        if (Time.time < lastJumpTime + doubleJumpTime)
		{
			inputController.doubleJump();
			lastJumpTime = -50;
		}
		else
		{
			inputController.jump();
			lastJumpTime = Time.time;
		}
	}

    public void swipeStay(Gesture gesture)
    {
        inputController.processSwipe(gesture.deltaPosition);
    }

    public void swipeUp(Gesture gesture)
    {
        inputController.endSwipeWithValue(gesture.deltaPosition);
    }

    public void singleTap(Gesture gesture)
    {
        inputController.jump();
    }

    public void doubleTap(Gesture gesture)
    {
        inputController.doubleJump();
    }

    public void joystickMoveStart(MovingJoystick move)
    {
    }

    public void joystickMoveStay(MovingJoystick move)
    {
        inputController.move(move.joystickValue);
    }

    public void joystickMoveEnd(MovingJoystick move)
    {
        inputController.endMove(move.joystickValue);
    }
}
