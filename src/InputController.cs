/*
 * Routes input from the keyboard, on-screen and touch receivers to a MovementController for
 * motion, jumps, attacks and camera turns, and to a GameflowController for pausing and resuming.
 * Both references come from the inspector and are used without null checks, so each must be set
 * before any input arrives.
 */
using UnityEngine;

public class InputController : MonoBehaviour {
    public MovementController moveController; //set it in inspector
	public GameflowController gameflowController; //set it in inspector

    public void move(Vector2 moveDirection)
    {
        moveController.tryToMove(moveDirection);
    }

	public void endMove(Vector2 moveDirection)
	{
		moveController.endMove(moveDirection);
	}

    public void jump()
    {
        moveController.tryToJump();
    }

    public void processSwipe(Vector2 moveDirection)
    {
		moveController.rotateCamera(moveDirection);
	}

    public void endSwipeWithValue(Vector2 moveDirection)
    {
		moveController.endCameraRotation(moveDirection);
	}

	public void doubleJump()
	{
		moveController.tryToDoubleJump();
	}

	public void attack1()
	{
		moveController.attack();
	}

	//
	//GAMEFLOW BINDINGS
	//
	public void pause()
	{
		gameflowController.pauseGame();
	}

	public void resume()
	{
		gameflowController.resumeGame();
	}

	public void togglePause()
	{	
		gameflowController.togglePause();
	}

	public void playRecording()
	{
	}

	public void restartGame()
	{
	}

	/// <summary>
	/// Passes a zero direction through move whenever this component is disabled, which needs
	/// moveController to still be set at that point.
	/// </summary>
	void OnDisable()
	{
		move(Vector2.zero);
	}

	public void FBPressed()
	{
	}

	public void TWPressed()
	{
	}

	public void exitToMenu()
	{
	}

    public void openShop()
    {
    }
}
