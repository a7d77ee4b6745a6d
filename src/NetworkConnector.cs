/*
 * Connects to Photon at start and reconnects after a disconnect or a failed attempt.
 * ConnectToPhoton acts only when disconnected and not in offline mode, and it sets both send rates
 * before connecting. The disconnect and failure callbacks go through Reconnect, which restarts a
 * delayed coroutine if AutoReconnect is on. Turning AutoReconnect on while disconnected connects
 * at once, and pausing the app disconnects.
 */
using System.Collections;
using UnityEngine;

/* Takes care of Photon connection.
*/

public class NetworkConnector : Photon.PunBehaviour {
	
	/// <summary>
	/// Used for both the general send rate and the serialize rate: 15 per second.
	/// </summary>
	private int sendRate = 15;
	string version = "2.1.1";
	float reconnectDelay = 2;
	bool autoReconnect = true;

	// Use this for initialization
	void Start () {
		ConnectToPhoton ();
	}

	void ConnectToPhoton ()
	{
		if (PhotonNetwork.connectionState == ConnectionState.Disconnected && !PhotonNetwork.offlineMode) {
			Debug.Log ("Trying to connect to photon...");
			PhotonNetwork.sendRate = sendRate;
			PhotonNetwork.sendRateOnSerialize = sendRate;
			PhotonNetwork.ConnectUsingSettings (version);
		}		
	}

	void Reconnect ()
	{
		// Stopping any pending attempt first keeps repeated disconnect events from queueing
		// several reconnects.
		StopCoroutine("ReconnectIn");
		if (AutoReconnect) {
			StartCoroutine("ReconnectIn", reconnectDelay);
		}
	}

	public bool AutoReconnect {
		get {
			return autoReconnect;
		}
		set {
			autoReconnect = value;
			if (autoReconnect && PhotonNetwork.connectionState == ConnectionState.Disconnected) {
				ConnectToPhoton();
			}
		}
	}

	IEnumerator ReconnectIn(float seconds)
	{
		Debug.Log("Reconnecting in: " + seconds + " seconds.");
		yield return new WaitForSeconds(seconds);
		ConnectToPhoton();
		yield return null;
	}

	void OnConnectedToPhoton ()
	{
		Debug.Log ("Connected to photon.");		
	}

	void OnDisconnectedFromPhoton ()
	{
		Debug.Log ("Disconnected from photon.");
		Reconnect ();
	}

	void OnFailedToConnectToPhoton (DisconnectCause cause)
	{
		Debug.Log ("Failed to connect to photon.");
		Reconnect ();
	}
	
	void OnJoinedLobby()
	{
		Debug.Log("Connected to lobby.");
	}

	void OnApplicationPause(bool pauseState) {
		if (pauseState)
		{
			PhotonNetwork.Disconnect();
		}
	}
}
