/*
 * Back reports the single-player game as finished with false and stops gameplay stats before
 * loading Menu; restart simply reloads Level_1_New.
 */
using UnityEngine;

public class BackButtonReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	public void back() {
		GeneralStatsCounter.Instance.singlePlayerGameFinished(false);
		GeneralStatsCounter.Instance.gameplayStopped();

		Application.LoadLevel("Menu");
	}

	public void restart(){
		Application.LoadLevel("Level_1_New");
	}
	
}
