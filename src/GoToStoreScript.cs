/*
 * Opens the other-games store link and reports that click to analytics.
 */
using UnityEngine;

public class GoToStoreScript : MonoBehaviour {
	
	public void OpenURL() {
		Application.OpenURL(GlobalURLs.OTHER_GAMES_LINK_GP);
		AnalyticsController.reportMoregamesClicked(GlobalURLs.OTHER_GAMES_LINK_GP);
	}

}
