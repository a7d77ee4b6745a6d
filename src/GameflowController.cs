using UnityEngine;


public class GameflowController : GameflowControllersBase {
    public MovementController moveController;
    public GameObject player;
    // Use this for initialization
    void Start () {
        // The game starts when the room is joined, below.
	}

    // The local cat is made once the room is joined; ObjectInitializer hands it back through setPlayerObject.
    void OnJoinedRoom () {
        FindObjectOfType<ObjectInitializer>().initializeScene(this);
    }

    public new void setPlayerObject (GameObject go) {
        player = go;
        moveController.setPlayerObject(player);
    }

    public override void pauseGame() {
        Time.timeScale = 0;
        GameState.Instance.pausedGame = true;
    }

    public override void resumeGame() {
        Time.timeScale = 1;
        GameState.Instance.pausedGame = false;
    }

    // Leaving the level while paused must not leave the next scene frozen.
    void OnDestroy() {
        Time.timeScale = 1;
    }
}
