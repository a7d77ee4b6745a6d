/*
 * Tracks which player last touched this scoring object, so only that player's client awards its
 * points. A direct hit by a player records that player's owner id. A hit from another
 * NetworkPoints object passes on that object's last toucher. int.MinValue means no player yet.
 */
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
public class NetworkPoints : Points {
	private int lastPlayerID = int.MinValue;
	
	protected override void OnCollisionEnter(Collision col) {
		if (col.transform.tag == "Player" || col.transform.tag == "OtherPlayer") {
			lastPlayerID = col.transform.GetComponent<PhotonView>().ownerId;
		} else {
			NetworkPoints networkPoint = col.transform.GetComponent<NetworkPoints>();
			// An object that no player has touched does not overwrite the current id.
			if (networkPoint && networkPoint.lastPlayerID > int.MinValue) {
				lastPlayerID = networkPoint.LastPlayerID;
			}
		}
		base.OnCollisionEnter(col);
	}
	
	public void ProcessHit(int playerID) {
		lastPlayerID = playerID;
		PointController.GetInstance().playSound(soundOnCollision, _transform.position);
	}
	
	public int LastPlayerID {
		get { return lastPlayerID; }
	}
	
	protected override int TryAddPoints()
	{
		// Each client scores only the hits credited to its own player, so the points are added
		// once.
		if (LastPlayerID > int.MinValue && LastPlayerID == NetworkPlayer.MyInstance.photonView.ownerId)
		{
			int points = base.TryAddPoints(); //run the function before actions, so the settings were already set
			NetworkPlayer.MyInstance.Score += points; //finally register points
			return points;
		}
		return 0;
	}
	
	public override void Reset() {
		base.Reset();
		lastPlayerID = int.MinValue;
		//allow to count reach points again
		CheckingMess = true;
	}
}
