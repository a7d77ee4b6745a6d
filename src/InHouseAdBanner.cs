/*
 * Registers itself as the static instance on Awake, exposes its banner and forwards presses to
 * InfoFeedback.
 */
using UnityEngine;

public class InHouseAdBanner : MonoBehaviour {
	
	public static InHouseAdBanner instance;
	public BannerAnchors banner;

	void Awake(){
		instance = this;
	}

	public BannerAnchors getBanner(){
		return banner;
	}
	public void bannerPressed(){
		
		InfoFeedback.Instance.inHouseAdBannerPressed ();
	}
}
