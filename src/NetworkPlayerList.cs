/*
 * Keeps the NetworkPlayer components present in the room. Registering a player adds it and
 * broadcasts OnPlayerRegistered to this object and its children. A leaving Photon player's entry
 * is removed by owner id, and losing the connection drops every entry except the local player.
 */
using System.Collections.Generic;
using UnityEngine;

public class NetworkPlayerList : Photon.PunBehaviour {

	List<NetworkPlayer> players = new List<NetworkPlayer>();
	
	public void RegisterNetworkPlayer(NetworkPlayer player)
	{
		players.Add(player);
		BroadcastMessage("OnPlayerRegistered", player, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnPhotonPlayerDisconnected(PhotonPlayer disconnectedPlayer)
	{
		Debug.LogWarning("Player: " + disconnectedPlayer.name + " left.");

		foreach (NetworkPlayer networkPlayer in players) {
			Debug.LogWarning(networkPlayer.photonView.ownerId);
			if (networkPlayer.photonView.ownerId == disconnectedPlayer.ID) {
				players.Remove(networkPlayer);
				// Returning right after Remove ends the loop before the enumerator sees the
				// changed list; only the first match is removed.
				return;
			}
		}
	}

	public override void OnDisconnectedFromPhoton()
	{
		// Removes every player that is not the local one; the copy lets the loop go on over the changed list.
		foreach (NetworkPlayer networkPlayer in players.ToArray()) {
			if (networkPlayer != NetworkPlayer.MyInstance)
			{
				players.Remove(networkPlayer);
			}
		}
	}

	/// <summary>
	/// Returns null when no registered player has that owner id.
	/// </summary>
	public NetworkPlayer GetNetworkPlayerByID(int ownerID)
	{
		foreach (NetworkPlayer networkPlayer in players) {
			if (networkPlayer.photonView.ownerId == ownerID) {
				return networkPlayer;
			}
		}
        return null;
	}
	
	public List<NetworkPlayer> GetNetworkPlayers()
	{
		// Returns the live list, not a copy.
		return players;
	}
	
    public int NumPlayers
    {
        get { return players.Count; }
    }
}
