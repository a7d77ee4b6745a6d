/*
 * Sends room and round analytics to GeneralStatsCounter from Photon callbacks: Start logs a room
 * attempt and gameplay start, room creation logs success or failure, and state transitions and
 * player changes log round and single-player events.
 */
using UnityEngine;

public class RoomAnalytics : Photon.PunBehaviour
{
    // Use this for initialization
    void Start()
    {
		GeneralStatsCounter.Instance.roomConnectionTried();
		GeneralStatsCounter.Instance.gameplayStarted();
	}

	/// <summary>
	/// Entering Round logs a start, and leaving Round logs a finish; each uses the room's current
	/// player count.
	/// </summary>
	void OnGameStateChanged(NetworkGameStateTransition transition) {
		if(transition.CurrentState == NetworkGameState.Round) {
			GeneralStatsCounter.Instance.roundStarted(PhotonNetwork.room.playerCount);
		}
		if(transition.PreviousState == NetworkGameState.Round) {
			GeneralStatsCounter.Instance.roundFinished(PhotonNetwork.room.playerCount);
		}
	}

    public override void OnJoinedRoom()
    {
        if (PhotonNetwork.room.playerCount == 1)
        {
			GeneralStatsCounter.Instance.singlePlayerGameStarted();
        }
    }

    void OnCreatedRoom()
    {
        if (!PhotonNetwork.offlineMode)
        {
			GeneralStatsCounter.Instance.roomConnectionSucceeded();
        }
    }

    void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
		GeneralStatsCounter.Instance.roomConnectionFailed();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // A room that drops to one player counts as a new single-player game, as joining alone
        // does.
        if (PhotonNetwork.room.playerCount == 1)
        {
			GeneralStatsCounter.Instance.singlePlayerGameStarted();
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
		GeneralStatsCounter.Instance.singlePlayerGameFinished(true);
    }
}
