/*
 * Button handlers that report single-player and multiplayer menu clicks to analytics.
 */
using UnityEngine;

public class MenuAnalytics : MonoBehaviour {
	
	public void singleplayerClicked(){
		AnalyticsController.reportSingleplayerClicked();
	}

	public void multiplayerClicked(){
		AnalyticsController.reportMultiplayerClicked();
	}
}
