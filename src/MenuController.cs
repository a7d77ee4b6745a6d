/*
 * Runs the main menu: on start it applies the saved quality preset, initialises feedback and,
 * after two seconds, shows an ad unless an in-house interstitial is up. Buttons load the settings,
 * single-player or multiplayer scenes, and single player switches Photon to offline mode; Escape
 * quits.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MenuController : MonoBehaviour {

	public GameObject darkBackground;
	public GameObject loadingText;

	void Start () {
		// The menu runs online. Single player disconnects first in LoadSinglePlayer, since PUN
		// will not enter offline mode while connected.
		PhotonNetwork.offlineMode = false;
		applySettings();
		InfoFeedback.Instance.init();
		this.Invoke("showAd", 2f);
	}

	void showAd(){
		if(!InHouseAdController.Instance.isDisplayingInterstitial){
			AdvancedAds.Instance.showAd(true);
		}
	}

//  Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape)){
			Application.Quit();
		}
	}

	public void LoadSettings() {
		Application.LoadLevel("Settings");
	}

	public void LoadSinglePlayer() {
		Debug.Log("Loading single player...");
		darkBackground.active = true;
		loadingText.active = true;

		PhotonNetwork.Disconnect();

		PhotonNetwork.offlineMode = true;
		Application.LoadLevel("Level_1_New");
	}

	public void LoadMultiPlayer() {
		PhotonNetwork.offlineMode = false;
		Application.LoadLevel("Multiplayer");
	}

	/// <summary>
	/// Maps the QUALITY pref to quality levels 2, 1 and 0 for NEW_HIGH, NEW_MEDIUM and NEW_LOW,
	/// switching only when the level differs; any other value leaves the level alone.
	/// </summary>
	private void applySettings(){
		int qLevel = QualitySettings.GetQualityLevel();

		if(PlayerPrefs.GetString("QUALITY") == "NEW_HIGH"){
			if(qLevel != 2){
				QualitySettings.SetQualityLevel(2, true);
			}
		} else if(PlayerPrefs.GetString("QUALITY") == "NEW_MEDIUM"){
			if(qLevel != 1){
				QualitySettings.SetQualityLevel(1, true);
			}
		} else if(PlayerPrefs.GetString("QUALITY") == "NEW_LOW"){
			if(qLevel != 0){
				QualitySettings.SetQualityLevel(0, true);
			}
		}
	}
}
