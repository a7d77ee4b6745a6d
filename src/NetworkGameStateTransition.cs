/*
 * Holds the state before and after one change of the network game state.
 */
using UnityEngine;

public class NetworkGameStateTransition : Object {
	public NetworkGameState PreviousState;
	public NetworkGameState CurrentState;
}
