/*
 * Polls keyboard axes and buttons each frame and forwards them to InputController as move, jump,
 * double jump, attack and pause-toggle calls, each behind its own enable flag. Movement sends a
 * direction every frame an axis is non-zero and a single endMove once both axes return to zero.
 */
using UnityEngine;

public class KeyboardInputReceiver : MonoBehaviour {
    public InputController inputController; //set it in inspector

    public bool moveEnabled = true;
    public bool jumpEnabled = true;
    public bool attackEnabled = true;
    public bool pauseEnabled = true;
    public string verticalMainAxis = "VerticalMain";
    public string horizontalMainAxis = "HorizontalMain";

    public bool doubleJumpEnabled = true;
    public float doubleJumpTime = 0.3f;
    float lastJumpTime = -50;

    float moveUp = 0;
    float moveLeft = 0;
    bool wasMovingPreviousFrame = false;

    float halfSqrt2 = 0;

	// Use this for initialization
    void Start() { halfSqrt2 = Mathf.Sqrt(2) / 2; wasMovingPreviousFrame = false; }
	
	// Update is called once per frame
	void Update () {
        if(moveEnabled){
            moveUp = 0; moveLeft = 0;
            moveUp = Input.GetAxis(verticalMainAxis);
            moveLeft = Input.GetAxis(horizontalMainAxis);

            if ((moveUp != 0) || (moveLeft != 0))
            {
                // With both axes non-zero the vector is scaled by half of root two so diagonal
                // speed matches straight: (1, 1) becomes about (0.707, 0.707), length 1. Partial
                // values are scaled too, so (0.5, 1) becomes about (0.35, 0.71).
                if ((moveUp != 0) && (moveLeft != 0))
                {
                    inputController.move(new Vector2(moveLeft, moveUp) * halfSqrt2);
                }
				else
				{
                    inputController.move(new Vector2(moveLeft, moveUp));
                }
                wasMovingPreviousFrame = true;
            }
            else
            {
                // wasMovingPreviousFrame limits endMove to the first idle frame after movement.
                if (wasMovingPreviousFrame)
                    inputController.endMove(Vector2.zero);
                wasMovingPreviousFrame = false;
            }
        }

        if (jumpEnabled && Input.GetButtonDown("Jump"))
        {
            // While doubleJumpEnabled is false, every press is a single jump.
            float currentTime = Time.time;
            if (doubleJumpEnabled && currentTime - lastJumpTime < doubleJumpTime)
            {
                inputController.doubleJump();
                // Resetting lastJumpTime makes a third quick press a single jump again.
                lastJumpTime = -50;
            }
            else
            {
                lastJumpTime = currentTime;
                inputController.jump();
            }
        }

		if (attackEnabled && Input.GetKeyDown("h"))
		{
			inputController.attack1();
		}


        if (pauseEnabled && Input.GetButtonDown("Pause"))
        {
            inputController.togglePause();
        }
	}
}
