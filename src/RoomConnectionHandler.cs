/*
 * Picks how to enter a room when the scene loads, using static settings. It turns off auto
 * reconnect and, if not yet ready, waits RetryDelay once. It then creates or joins a named room,
 * or joins a random one. In offline mode it uses an offline room, and otherwise it shows the
 * connection dialog. Failures to create or join also show the dialog, and losing the connection
 * switches to an offline room.
 */
using System.Collections;
using UnityEngine;

/* The script that handles all room connection when entering the scene 
 */

public class RoomConnectionHandler : Photon.PunBehaviour {

	/// <summary>
	/// Static, so these values survive scene loads; they decide which branch TryToConnect takes.
	/// </summary>
	public static bool TimeChallenge;
	public static bool Private;
	public static bool Create;
	public static string RoomName = string.Empty;

	public ConnectionDialog connectionDialog;
	private GameObject offlinePanel;
	public float RetryDelay = 2;
	
	private void Awake() {
		offlinePanel = GameObject.Find("OfflinePanel");
	}
	
	void Start () {
		// With reconnects off, a disconnect is handled by OnDisconnectedFromPhoton, which goes
		// offline instead.
		FindObjectOfType<NetworkConnector>().AutoReconnect = false;
		offlinePanel.SetActive(false);
		PhotonNetwork.playerName = PlayerPrefs.GetString("PlayerNickname", "Player");
		StartCoroutine(TryToConnect());
	}
	
	private IEnumerator TryToConnect() {
		// There is only one wait: if still not ready after RetryDelay, no further attempt is made.
		if (!PhotonNetwork.connectedAndReady) {
			yield return new WaitForSeconds(RetryDelay);
		} 
		if (PhotonNetwork.connectedAndReady) {
			// A null or empty name means random matchmaking; Create chooses between making and
			// joining the named room.
			if (RoomName != string.Empty && RoomName != null) {
				if (Create) {
					FindObjectOfType<RoomConnector>().CreateCustom(TimeChallenge, Private, RoomName);
				} else {
					FindObjectOfType<RoomConnector>().JoinCustom(RoomName);
				}
			} else {
				FindObjectOfType<RoomConnector>().ConnectToRandom(TimeChallenge);
			}
		} else if (PhotonNetwork.offlineMode) {
			offlinePanel.SetActive(true);
			FindObjectOfType<RoomConnector>().ConnectToOffline(TimeChallenge);
		} else {
			Debug.LogWarning("Unable to connect to a room. Leaving to menu.");
			connectionDialog.Show();
		}
		yield return null;
	}

	private void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
		connectionDialog.Show();
	}

	private void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		connectionDialog.Show();
	}
	
	public override void OnDisconnectedFromPhoton()
	{
		offlinePanel.SetActive(true);
		FindObjectOfType<RoomConnector>().ConnectToOffline(TimeChallenge);
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		// Removes the network objects the leaving player created.
		PhotonNetwork.DestroyPlayerObjects(player);
	}

	private void OnApplicationPause(bool pauseState) {
		if (pauseState)
		{
			Application.LoadLevel("Menu");
		}
	}
}
