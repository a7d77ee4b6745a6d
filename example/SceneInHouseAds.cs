/*
 * Builds the feedback GUI object tree inside a Host.Build callback and registers it as the asset
 * "FeedbackGUI". The tree holds the popup with its labels, a hidden loading bar, the interstitial
 * panel with its graphics and close button, and a sliding banner. Child and Panel are the helpers
 * the tree is made from, and a status part reports which ad graphics are found.
 */
using UnityEngine;

namespace Example
{
    // The FeedbackGUI prefab (InfoFeedback loads it from Resources): feedback popup, loading bar, the in-house
    // interstitial panel and the banner. Press them with `click InHouseAdInterstitialGraphics OnClick`,
    // `click InHouseAdCloseButton OnClick` (close) and `click InHouseAdBannerGraphics OnClick` (or `key b`).
    public static partial class Scenes
    {
        static partial void RegisterExtras()
        {
            Host.Build(() =>
            {
                var root = new GameObject("FeedbackGUI");
                root.AddComponent<UIPanel>();
                var gui = root.AddComponent<InfoFeedbackGUI>();

                var popup = Child(root, "FeedbackPopup");
                var popupContent = Child(popup, "FeedbackPopupContent");
                // FeedbackPopupContent is the popup's only child, so it is the one this panel
                // animates.
                gui.feedbackPopup = Panel(popup);
                gui.titleLabel = Child(popupContent, "FeedbackTitle").AddComponent<UILabel>();
                gui.goldLabel = Child(popupContent, "FeedbackGold").AddComponent<UILabel>();
                gui.gemLabel = Child(popupContent, "FeedbackGems").AddComponent<UILabel>();
                gui.loadingBar = Child(root, "LoadingBar");
                gui.loadingBar.SetActive(false);

                var adGui = Child(root, "InHouseAdGUI").AddComponent<InHouseAdGUIController>();
                var interstitial = Child(root, "InHouseAdInterstitial");
                adGui.inHouseAdPanelAnimation_Interstitial = Panel(interstitial);
                var graphics = Button("InHouseAdInterstitialGraphics", adGui.gameObject, "inHouseAdPressed_Interstitial");
                // Parented after creation; the interstitial has no other child, so these graphics
                // are what its panel scales.
                graphics.transform.parent = interstitial.transform;
                adGui.adGraphicsInterstitial = graphics.AddComponent<UITexture>();
                // The close button sits under the graphics, so it moves and scales with them.
                Button("InHouseAdCloseButton", adGui.gameObject, "hideInHouseAdInterstitial").transform.parent = graphics.transform;
                gui.inHouseAdGUI = adGui;

                var banner = Child(root, "InHouseAdBanner").AddComponent<InHouseAdBanner>();
                var bannerPanel = Child(banner.gameObject, "InHouseAdBannerPanel");
                var bannerGraphics = Button("InHouseAdBannerGraphics", banner.gameObject, "bannerPressed");
                bannerGraphics.transform.parent = bannerPanel.transform;
                // The banner panel slides in from below instead of scaling.
                banner.banner = new BannerAnchors { bannerAnimation = Panel(bannerPanel, SlideAnimation.down), bannerTexture = bannerGraphics.AddComponent<UITexture>() };
                Host.RegisterAsset("FeedbackGUI", root);
            });
            // GameObject.Find only sees active objects; with neither found this gives an empty
            // string, which Status drops.
            Program.StatusParts.Add(() => (GameObject.Find("InHouseAdInterstitialGraphics") != null ? "inHouseInterstitial=shown " : "")
                + (GameObject.Find("InHouseAdBannerGraphics") != null ? "inHouseBanner=shown" : ""));
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        // A panel that scales its first child in and out, or slides it when slide is given.
        static PanelAnimationInfo Panel(GameObject go, SlideAnimation slide = SlideAnimation.none)
        {
            var panel = go.AddComponent<PanelAnimationInfo>();
            panel.SlideFrom = slide;
            // Scaling is on only when no slide is given, so a panel either slides or scales, never
            // both.
            panel.ScaleAnimation = slide == SlideAnimation.none;
            // Both durations are 0.3 s whichever animation is used.
            panel.SlideDuration = panel.ScaleDuration = 0.3f;
            return panel;
        }
    }
}
