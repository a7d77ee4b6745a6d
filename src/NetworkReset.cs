/*
 * Resets every NetworkPoints found at Awake and moves all players to random spawn points; objects
 * created after Awake are not in the array.
 */
using UnityEngine;

public class NetworkReset : MonoBehaviour {

	private NetworkPoints[] networkPointsArray;

	private void Awake() {
		networkPointsArray = FindObjectsOfType<NetworkPoints>();
	}
	
	public void ResetAll() {
		foreach (NetworkPoints networkPoints in networkPointsArray) {
			networkPoints.Reset();
		}
		FindObjectOfType<NetworkSpawnController>().ResetPlayersToRandomSpawnPoints(true);
	}
}
