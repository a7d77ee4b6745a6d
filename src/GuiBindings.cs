/*
 * Turns on-screen button presses into InputController calls; only the jump button holds logic,
 * timing presses to tell a double jump from a single one.
 */
using UnityEngine;

public class GuiBindings : MonoBehaviour {
    public InputController inputController;
    public bool doubleJumpEnabled = true;
    public float doubleJumpTime = 0.3f;
    float lastJumpTime = -50;

	/// <summary>
	/// When doubleJumpEnabled is false, every press is a single jump.
	/// </summary>
	public void jumpPressed()
	{
        float currentTime = Time.time;
        // Two presses less than doubleJumpTime apart make a double jump: at 0.3, presses at 10.0
        // and 10.2 give jump then doubleJump. Resetting to -50 means a third press at 10.25 starts
        // over as a single jump.
        if (doubleJumpEnabled && currentTime - lastJumpTime < doubleJumpTime)
        {
            inputController.doubleJump();
            lastJumpTime = -50;
        }
        else
        {
            lastJumpTime = currentTime;
            inputController.jump();
        }
	}
	
	public void pausePressed()
	{
		inputController.pause();
	}
	
	public void shopPressed()
	{
		inputController.openShop();
	}
	
	public void hitPressed()
	{
		inputController.attack1();
	}
	
	public void resumePressed()
	{
		inputController.resume();
	}
	
	public void restartPressed()
	{
		inputController.restartGame();
	}
	
	public void mainMenuPressed()
	{
		inputController.exitToMenu();
	}
	
	
	public void FBPressed()
	{
		inputController.FBPressed();
	}
	
	public void TWPressed()
	{
		inputController.TWPressed();
	}
}
