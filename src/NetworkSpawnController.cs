using UnityEngine;

/// <summary>
/// Moves the local cat to one of the scene's spawn points, picked at random.
/// </summary>
public class NetworkSpawnController : MonoBehaviour {

	public Transform[] spawnPoints;

	/// <summary>
	/// Every client moves only its own cat; resetAll also clears its score.
	/// </summary>
	public void ResetPlayersToRandomSpawnPoints(bool resetAll) {
		NetworkPlayer player = NetworkPlayer.MyInstance;
		Transform sp = spawnPoints[Random.Range(0, spawnPoints.Length)];
		player.transform.position = sp.position;
		player.transform.rotation = sp.rotation;
		if (player.rigidbody != null) {
			player.rigidbody.velocity = Vector3.zero;
		}
		if (resetAll) {
			player.Score = 0;
		}
	}
}
