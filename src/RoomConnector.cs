/*
 * Wraps Photon room matchmaking. Random and offline joins look for a room with the same
 * isTimeChallenge property. When that fails, OnPhotonRandomJoinFailed creates an unnamed room with
 * those properties and six slots. Custom rooms are created by name, hidden when private, or joined
 * by name. Destroying this component leaves any current room.
 */
using System.Collections;
using UnityEngine;

public class RoomConnector : Photon.PunBehaviour {

	/// <summary>
	/// Stored by each connect method so that the create-on-failure callback uses the same mode.
	/// </summary>
	private bool isTimeChallenge;
	private int MaxPlayers = 6;

	public void ConnectToRandom (bool isTimeChallenge)
	{
		Debug.Log("Connecting to a random room...");
		this.isTimeChallenge = isTimeChallenge;
		// Expected max players 0 means any room size; SerialMatching fills rooms in order.
		PhotonNetwork.JoinRandomRoom(GetCustomProperties(isTimeChallenge), 0, MatchmakingMode.SerialMatching, null, string.Empty);
	}

	public void CreateCustom (bool isTimeChallenge, bool isPrivate, string roomName)
	{
		Debug.Log("Creating custom room...");
		this.isTimeChallenge = isTimeChallenge;
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.maxPlayers = (byte)MaxPlayers;
		roomOptions.isVisible = !isPrivate;
		roomOptions.customRoomProperties = GetCustomProperties(isTimeChallenge);
		// Listing isTimeChallenge for the lobby lets random joins filter on it.
		roomOptions.customRoomPropertiesForLobby = new []{"isTimeChallenge"};
		PhotonNetwork.CreateRoom(roomName, roomOptions, null);
	}

	public void JoinCustom (string roomName)
	{
		Debug.Log("Joining custom room...");
		PhotonNetwork.JoinRoom(roomName);
	}

	public void ConnectToOffline(bool isTimeChallenge)
	{
		Debug.Log("Connecting to an offline room...");
		// Set before the join so the call below runs without a server.
		PhotonNetwork.offlineMode = true;
		this.isTimeChallenge = isTimeChallenge;
		PhotonNetwork.JoinRandomRoom(GetCustomProperties(isTimeChallenge), 0, MatchmakingMode.SerialMatching, null, string.Empty);
	}

	void OnPhotonRandomJoinFailed (object[] codeAndMsg)
	{
		Debug.Log("Creating a random room...");
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.maxPlayers = (byte)MaxPlayers;
		roomOptions.customRoomProperties = GetCustomProperties(isTimeChallenge);
		roomOptions.customRoomPropertiesForLobby = new []{"isTimeChallenge"};
		// A null name lets the server assign one.
		PhotonNetwork.CreateRoom(null, roomOptions, null);
	}

	void OnJoinedRoom ()
	{
		Debug.Log("Joined room.");	
	}

	void OnPhotonCreateRoomFailed (object[] codeAndMsg) 
	{
		Debug.Log("Failed to create a room.");
	}
	
	void OnPhotonJoinRoomFailed (object[] codeAndMsg) 
	{
		Debug.Log("Failed to join a room.");
	}

	void OnDestroy()
	{
		if (PhotonNetwork.room != null)
		{
			Debug.Log("Leaving a room...");
			PhotonNetwork.LeaveRoom();
		}
	}

	private ExitGames.Client.Photon.Hashtable GetCustomProperties(bool isTimeChallenge)
	{
		ExitGames.Client.Photon.Hashtable cp = new ExitGames.Client.Photon.Hashtable();
		// Stored as 1 or 0 rather than a bool; NetworkGameStateController casts it to int.
		cp.Add("isTimeChallenge", isTimeChallenge ? 1 : 0);
		return cp;
	}
}
