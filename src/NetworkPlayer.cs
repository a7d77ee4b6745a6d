using UnityEngine;

/// <summary>
/// The player on a networked cat; registers itself in the scene's NetworkPlayerList, and the local one is MyInstance.
/// </summary>
public class NetworkPlayer : Photon.PunBehaviour {

	public static NetworkPlayer MyInstance;
	public int Score;

	private void Awake() {
		if (photonView.isMine) {
			MyInstance = this;
		}
		FindObjectOfType<NetworkPlayerList>().RegisterNetworkPlayer(this);
	}
}
