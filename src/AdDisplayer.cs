/*
 * Two seconds after start, shows an ad unless an in-house interstitial is already being displayed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdDisplayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		this.Invoke("showAd", 2f);
	}

	void Update () {

	}

	void showAd(){
		if(!InHouseAdController.Instance.isDisplayingInterstitial){
			AdvancedAds.Instance.showAd(true);
		}
	}
}
