/*
 * Shows and hides the in-house ad panels. Showing sets the texture and then animates the panel in,
 * while closing or clicking animates it out and reports to the ad controller. The interstitial
 * uses the panel and texture fields on this component. The banner uses InHouseAdBanner.instance,
 * and all banner work is skipped when that instance or its banner is null.
 */
using UnityEngine;



public class InHouseAdGUIController : MonoBehaviour {
	
	public PanelAnimationInfo inHouseAdPanelAnimation_Interstitial;
	
	private string adURL;

	public UITexture adGraphicsInterstitial;
	
	public InHouseAdGUIController() { 
	}
	
	public void showInHouseAdPanelInterstitial(Texture adGraphics) {
		setAdDataInterstitial(adGraphics);
		
		inHouseAdPanelAnimation_Interstitial.Animate(true,false);		
	}
	
	public void showInHouseAdPanelBanner(Texture adGraphics) {
		setAdDataBanner(adGraphics);
		
		if(InHouseAdBanner.instance != null && InHouseAdBanner.instance.banner != null)
			InHouseAdBanner.instance.banner.bannerAnimation.Animate(true,false);		
	}
	
	
	//inHouseAd closed normally
	public void hideInHouseAdInterstitial() {
		inHouseAdPanelAnimation_Interstitial.Animate(false,false);
		
		InHouseAdController.Instance.interstitialClosed();
	}
	
	public void hideInHouseAdBanner() {
		if(InHouseAdBanner.instance != null && InHouseAdBanner.instance.banner != null)
			InHouseAdBanner.instance.banner.bannerAnimation.Animate(false,false);
	}
	
	//by pressing on the ad graphics
	
	public void inHouseAdPressed_Interstitial() {
		// The click is reported before hiding, and hiding also reports the interstitial as closed,
		// so one click sends both calls.
		InHouseAdController.Instance.interstitialClicked();

		this.hideInHouseAdInterstitial();
	}
	
	
	public void inHouseAdPressed_Banner() {
		InHouseAdController.Instance.bannerClicked();
		
		this.hideInHouseAdBanner();
	}
	
	
	
	private void setAdDataInterstitial(Texture adGraphics) {
		adGraphicsInterstitial.mainTexture = adGraphics;
	}
	
	private void setAdDataBanner(Texture adGraphics) {
		if(InHouseAdBanner.instance != null && InHouseAdBanner.instance.banner != null)
			InHouseAdBanner.instance.banner.bannerTexture.mainTexture = adGraphics;
		
	}

	
	
}
