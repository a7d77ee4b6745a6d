/*
 * Reacts to each game-state transition on every client. The owner of the view starts the
 * NetworkTimer with the length of the new state: 3 s for Countdown, 90 s for Round and 5 s for
 * Summary. The timer's completion is what advances the state. All clients reset points and spawn
 * positions when a countdown starts from free run or when the summary ends, and they lock players
 * in every state except Freerun and Round.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
[RequireComponent(typeof(NetworkGameStateMachine))]
public class NetworkGameStateHandler : Photon.PunBehaviour {

	private NetworkTimer timer;
	private NetworkReset reset;
	private PlayerLock playerLock;
	
	private void Awake() {
		timer = GetComponent<NetworkTimer>();
		reset = FindObjectOfType<NetworkReset>();
		playerLock = GetComponent<PlayerLock>();
	}
	
	private void OnGameStateChanged(NetworkGameStateTransition transition) {
		Debug.Log("Transition: " + transition.PreviousState + " -> " + transition.CurrentState);
		
		if (photonView.isMine) {
			switch(transition.CurrentState) {
				case NetworkGameState.Countdown:
					timer.StartTimer(3.0f);
					break;
				case NetworkGameState.Round:
					timer.StartTimer(90.0f);
					break;
				case NetworkGameState.Summary:
					PointController.GetInstance().playRoundEndSound();
					timer.StartTimer(5.0f);
					break;
			}
		}
		
		// Both branches mark the start of a new round: Freerun to Countdown, and leaving Summary
		// for any state.
		if (CheckTransition(transition, NetworkGameState.Freerun, NetworkGameState.Countdown)) {
			reset.ResetAll();
		} else if (transition.PreviousState == NetworkGameState.Summary) {
			reset.ResetAll();
		}
		
		if (transition.CurrentState == NetworkGameState.Freerun || transition.CurrentState == NetworkGameState.Round) {
			playerLock.Unlock();
		} else {
			playerLock.Lock();
		}
	}
	
	private bool CheckTransition(NetworkGameStateTransition transition, NetworkGameState previousState, NetworkGameState currentState) {
		if (transition.PreviousState == previousState && transition.CurrentState == currentState)
			return true;
		return false;
	}
}
