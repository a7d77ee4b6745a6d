/*
 * Drives the round cycle from the player count and timer events, acting only on the client that
 * owns this view. Freerun moves to Countdown once more than one player is registered in a
 * time-challenge room, and Countdown falls back to Freerun if players drop below two. Each timer
 * completion advances Countdown to Round and Round to Summary. After Summary it goes to Countdown,
 * or back to Freerun with fewer than two players.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkGameStateMachine))]
[RequireComponent(typeof(PhotonView))]
public class NetworkGameStateController : Photon.PunBehaviour {
	
	private NetworkGameStateMachine gameStateMachine;
	private NetworkPlayerList playerList;
	
	private void Awake() {
		gameStateMachine = GetComponent<NetworkGameStateMachine>();
		playerList = FindObjectOfType<NetworkPlayerList>();
	}
	
	private void OnPlayerRegistered(NetworkPlayer player) {
		if (!photonView.isMine) return;
		
		// isTimeChallenge is the room property RoomConnector stores as 1 or 0; the cast expects it
		// to be present as an int.
		if (gameStateMachine.CurrentState == NetworkGameState.Freerun && playerList.NumPlayers > 1 &&
			(int) PhotonNetwork.room.customProperties["isTimeChallenge"] == 1) {
			gameStateMachine.CurrentState = NetworkGameState.Countdown;	
		}
	}
	
	public override void OnPhotonPlayerDisconnected(PhotonPlayer player) {
		if (!photonView.isMine) return;
		
		if(gameStateMachine.CurrentState == NetworkGameState.Countdown && playerList.NumPlayers < 2) {
			gameStateMachine.CurrentState = NetworkGameState.Freerun;	
		}
	}
	
	private void OnNetworkTimerComplete() {
		if (!photonView.isMine) return;
		
		if (gameStateMachine.CurrentState == NetworkGameState.Countdown) {
			gameStateMachine.CurrentState = NetworkGameState.Round;
		} else if (gameStateMachine.CurrentState == NetworkGameState.Round) {
			gameStateMachine.CurrentState = NetworkGameState.Summary;
		} else if(gameStateMachine.CurrentState == NetworkGameState.Summary) {
            if (playerList.NumPlayers < 2)
            {
                gameStateMachine.CurrentState = NetworkGameState.Freerun;
            }
            else
            {
			    gameStateMachine.CurrentState = NetworkGameState.Countdown;
            }
		}
	}
}
