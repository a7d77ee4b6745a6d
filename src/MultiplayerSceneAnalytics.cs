/*
 * Reports multiplayer-screen button clicks to analytics. The create and join handlers send the
 * room name field, and create also sends the private and time-challenge checkbox states. Back
 * reports whether the custom game panel is active.
 */
using UnityEngine;

public class MultiplayerSceneAnalytics : MonoBehaviour {

	public UIInput roomName;
	public Checkbox timeChallenge;
	public Checkbox privateMode;
	
	public MultiplayerPanelController multiPanel;

	public void backClicked(){
		AnalyticsController.reportBackClicked(multiPanel.isCustomGameActive);
	}

	public void quickPlayClicked(){
		AnalyticsController.reportQuickplayClicked();
	}

	public void customMatchClicked(){
		AnalyticsController.reportCustomGameClicked();
	}

	public void createGameClicked(){
		AnalyticsController.reportCreateCustomGameClicked(roomName.value, privateMode.Value, timeChallenge.Value);
	}

	public void joinGameClicked(){
		AnalyticsController.reportJoinCustomGameClicked(roomName.value);
	}

}
