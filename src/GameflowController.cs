using UnityEngine;


public class GameflowController : GameflowControllersBase {
    public MovementController moveController;
    public GameObject player;
    // Use this for initialization
    void Start () {

        // The scene needs an object tagged Player, and moveController must be assigned.
        player = GameObject.FindGameObjectWithTag("Player");
        moveController.setPlayerObject(player);
	}
}
