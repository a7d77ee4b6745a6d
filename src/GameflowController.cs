using UnityEngine;


public class GameflowController : GameflowControllersBase {
    public MovementController moveController;
    public GameObject player;
    // Use this for initialization
    void Start () {
        GameState.Instance.timeChallenge = RoomConnectionHandler.TimeChallenge;
	}

    // The local cat is made once the room is joined; ObjectInitializer hands it back through setPlayerObject.
    void OnJoinedRoom () {
        FindObjectOfType<ObjectInitializer>().initializeScene(this);
    }

    public new void setPlayerObject (GameObject go) {
        player = go;
        moveController.setPlayerObject(player);
    }
}
