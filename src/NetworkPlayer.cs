using UnityEngine;

/// <summary>
/// The player on a networked cat; registers itself in the scene's NetworkPlayerList, and the local one is MyInstance.
/// </summary>
public class NetworkPlayer : Photon.PunBehaviour {

	public static NetworkPlayer MyInstance;
	public int Score;
	// Other players' cats are told apart by tag (NetworkPoints) and layer (AttackController.otherPlayerLayer).
	public int otherPlayerLayer = 29;

	private NetworkPlayerList playerList;

	private void Awake() {
		if (photonView.isMine) {
			MyInstance = this;
		} else {
			gameObject.tag = "OtherPlayer";
			gameObject.layer = otherPlayerLayer;
		}
		playerList = FindObjectOfType<NetworkPlayerList>();
		playerList.RegisterNetworkPlayer(this);
	}

	// A cat removed with its room (PUN clears them on leaving) leaves the list as well.
	private void OnDestroy() {
		playerList.GetNetworkPlayers().Remove(this);
	}
}
