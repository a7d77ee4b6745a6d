/*
 * Gives callers one component through which to reach the feedback popup, the loading bar and the
 * in-house ad panels. Each method forwards straight to the referenced UI object with no null
 * check, so every inspector reference a method uses must be set before that method is called.
 */
using UnityEngine;

/// <summary>
/// Root of the FeedbackGUI prefab: the feedback popup, the loading bar and the in-house ad panels.
/// </summary>
public class InfoFeedbackGUI : MonoBehaviour {
	public PanelAnimationInfo feedbackPopup;
	public UILabel titleLabel;
	public UILabel goldLabel;
	public UILabel gemLabel;
	public GameObject loadingBar;
	public InHouseAdGUIController inHouseAdGUI;

	public void showFeedback(string title, int goldValue, int gemValue) {
		// The labels are filled before the popup animates in, so it appears with the new values.
		titleLabel.text = title;
		goldLabel.text = goldValue.ToString();
		gemLabel.text = gemValue.ToString();
		feedbackPopup.Animate(true);
	}

	public void hideFeedbackPopup() {
		feedbackPopup.Animate(false);
	}

	public void showLoadingBar() {
		NGUITools.SetActive(loadingBar, true);
	}

	public void hideFeedbackLoading() {
		NGUITools.SetActive(loadingBar, false);
	}

	public void showInHouseAd_Interstitial(Texture banner) {
		inHouseAdGUI.showInHouseAdPanelInterstitial(banner);
	}

	public void showInHouseAd_Banner(Texture banner) {
		inHouseAdGUI.showInHouseAdPanelBanner(banner);
	}

	public void hideInHouseAd_Interstitial() {
		inHouseAdGUI.hideInHouseAdInterstitial();
	}

	public void hideInHouseAd_Banner() {
		inHouseAdGUI.hideInHouseAdBanner();
	}

	public void inHouseAdBannerPressed() {
		inHouseAdGUI.inHouseAdPressed_Banner();
	}
}
