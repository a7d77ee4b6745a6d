/*
 * Checks the menu and settings scenes and the ad timing: buttons loading their scenes, quality and
 * render settings chosen from saved prefs, checkboxes saving clicks, and when video or
 * interstitial ads are asked for. StartMenu resets saved play time, can store a quality name,
 * forces engine quality level 2, then loads Menu and steps once, so any level change seen
 * afterwards comes from the menu's own quality code. Ad tests move simulated time past thresholds,
 * tap the screen and read the host log for ad responses. A GAME_VIDEO_AD entry in Settings makes
 * the video fail or be absent for one test.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : Harness
    {
        // Starts at the menu with the saved play time the launch sets up (leaving a screen adds to it).
        void StartMenu(string quality = null)
        {
            Setup();
            PrefsKeysMain.setTotalTimePlayed(0f);
            if (quality != null) PlayerPrefs.SetString("QUALITY", quality);
            // Level 2 is set after the pref is stored, so mapping a saved name such as NEW_LOW
            // shows up as a change of level.
            QualitySettings.SetQualityLevel(2);
            Host.LoadFirstScene("Menu");
            Host.Step();
        }

        [Fact]
        public void MenuGoesOnlineSetsQualityAndItsButtonsLoadTheirScenes()
        {
            StartMenu("NEW_LOW");
            Assert.False(PhotonNetwork.offlineMode);
            // NEW_LOW ends as engine level 0 even though StartMenu had set 2.
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.True(InfoFeedback.Instance.checkIfFeedbackGuiLoaded());

            Run("click SettingsButton OnClick");
            Assert.Equal("Settings", Application.loadedLevelName);
            Run("click BackButton OnClick");
            Assert.Equal("Menu", Application.loadedLevelName);
            // A second copy, as the scene holding it makes when loaded again, leaves the first one in charge.
            new GameObject("InfoFeedback").AddComponent<InfoFeedback>();
            Run("frames 1");
            // Within one frame the newer copy is gone and the original stays as Instance.
            Assert.Single(Object.FindObjectsOfType<InfoFeedback>());
            InfoFeedback.Instance.showFeedback("Saved");
            Run("click MultiplayerButton OnClick");
            Assert.Equal("Multiplayer", Application.loadedLevelName);
            Assert.True(Logged("GoogleAnalytics event buttons/MultiPlayer/"));

            StartMenu();
            MenuController menu = Object.FindObjectOfType<MenuController>();
            // Click is called directly instead of through Run, so the dark background and loading
            // text can be checked before the next step loads the level.
            Example.Program.Click("SinglePlayerButton", "OnClick");
            Assert.True(menu.darkBackground.activeSelf && menu.loadingText.activeSelf);
            Host.Step();
            Assert.Equal("Level_1_New", Application.loadedLevelName);
            // The single player button turns offline mode on before the level loads.
            Assert.True(PhotonNetwork.offlineMode);
            Assert.True(Logged("GoogleAnalytics event buttons/SinglePayer/"));

            StartMenu();
            // Escape on the menu asks the host to quit instead of loading a scene.
            Run("key escape");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void SettingsCheckboxesShowTheirSavedValueAndSaveAClick()
        {
            Setup();
            // Only MUSIC_ON is stored. SOUND_ON is unset and still shows checked, so an unset key
            // displays as on.
            PlayerPrefs.SetInt("MUSIC_ON", 0);
            Host.LoadFirstScene("Settings");
            Assert.False(GameObject.Find("Music").GetComponent<Checkbox>().Checkmark.activeSelf);
            Assert.True(GameObject.Find("Sound").GetComponent<Checkbox>().Checkmark.activeSelf);
            Run("click Music OnClick", "click Sound OnClick");
            // The prefs are read after a second Setup. Each click has flipped its stored value:
            // music from 0 to 1, sound from on to 0.
            Setup();
            Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_ON"));
            Assert.Equal(0, PlayerPrefs.GetInt("SOUND_ON"));
        }

        [Fact]
        public void VideoWaitsFortyFiveSecondsThenSeventyFiveAndStampsBothCooldowns()
        {
            StartMenu();
            // No ad at 40 seconds but one at 46 puts the first video's wait between them, which
            // fits the 45 in the test's name.
            Run("wait 40", "tap 450 225");
            Assert.False(Logged("UnityAd response"));
            Run("wait 6", "tap 450 225");
            Assert.True(Logged("UnityAd response LOG Finished"));

            // The log is cleared so only the second round of taps is judged.
            Host.Log.Clear();
            // 70 seconds after a video is too soon for either kind of ad, while 76 is enough,
            // which fits a 75-second cooldown stamped on both.
            Run("wait 70", "tap 450 225");
            Assert.False(Logged("UnityAd response") || Logged("AdMob interstitial shown"));
            Run("wait 6", "tap 450 225");
            Assert.True(Logged("UnityAd response LOG Finished"));
        }

        [Fact]
        public void ScreensAskForAnAdTwoSecondsInUnlessAnInHouseInterstitialShows()
        {
            StartMenu();
            // 46 seconds passes the first-ad wait, so only the in-house flag stops Settings from
            // asking for an ad.
            Run("wait 46");
            InHouseAdController.Instance.isDisplayingInterstitial = true;
            Run("click SettingsButton OnClick", "wait 3");
            Assert.False(Logged("UnityAd response"));
            InHouseAdController.Instance.isDisplayingInterstitial = false;
            // Nothing at 1.9 seconds and a response by 2.1 put the request two seconds after Menu
            // opens.
            Run("click BackButton OnClick", "wait 1.9");
            Assert.False(Logged("UnityAd response"));
            Run("wait 0.2");
            Assert.True(Logged("UnityAd response LOG Finished"));
        }

        [Fact]
        public void FailedOrMissingVideoFallsBackToTheLoadedInterstitialWhichReloadsOnItsTimer()
        {
            Settings["GAME_VIDEO_AD"] = "fail";
            StartMenu();
            // With the video failing, the tap falls through to the interstitial within two frames.
            Run("wait 46", "tap 450 225", "frames 2");
            Assert.True(Logged("UnityAd response LOG Failed"));
            Assert.True(Logged("AdMob interstitial shown"));
            Assert.True(Logged("admob interstitial open"));

            Settings["GAME_VIDEO_AD"] = "none";
            StartMenu();
            Run("wait 46");
            Host.Log.Clear();
            // With no video at all, two taps show the interstitial only once, because a shown
            // interstitial must load again first.
            Run("tap 450 225", "frames 2", "tap 450 225");
            Assert.Single(Host.Log.FindAll(l => l == "AdMob interstitial shown"));
            // The reload comes within 25 seconds on its own timer, with no tap.
            Run("wait 25");
            Assert.True(Logged("admob interstitial loaded"));
        }

        [Fact]
        public void QualityParamsSetSkyboxFarPlaneAndCullDistancesOfTheSavedLevel()
        {
            Setup();
            PrefsKeysMain.setQuality(1);
            QualitySettings.SetQualityLevel(1);
            Host.LoadFirstScene("Menu");
            Host.Step();
            Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
            Assert.Equal("MenuSky", RenderSettings.skybox.name);
            // Saved and engine level 1 agree here. Layer 8 is culled at 25 units, while 0 on layer
            // 9 means Unity uses the 60 far plane for it.
            Assert.Equal(60f, cam.farClipPlane);
            Assert.Equal(25f, cam.layerCullDistances[8]);
            Assert.Equal(0f, cam.layerCullDistances[9]);

            Setup();
            PrefsKeysMain.setQuality(2);
            QualitySettings.SetQualityLevel(0);
            Host.LoadFirstScene("Menu");
            Host.Step();
            // A saved 2 against engine level 0 is logged as a mismatch, and the menu ends with no
            // skybox and a solid-colour clear.
            Assert.True(Logged("quality settings don't match player prefs"));
            Assert.Null(RenderSettings.skybox);
            Assert.Equal(CameraClearFlags.SolidColor, GameObject.Find("Main Camera").GetComponent<Camera>().clearFlags);

            // An engine level past the three params leaves the skybox and camera as they are.
            Setup();
            QualitySettings.SetQualityLevel(3);
            Host.LoadFirstScene("Menu");
            Host.Step();
            Assert.False(Logged("Exception"));
            Assert.Equal(1000f, GameObject.Find("Main Camera").GetComponent<Camera>().farClipPlane);
        }

        [Fact]
        public void FreeVersionShowsMoreGamesWhichOpensTheStoreLink()
        {
            StartMenu();
            Run("click MoreGamesButton OnClick");
            // The free build's more-games button opens the store link, which the host logs as
            // OpenURL.
            Assert.True(Logged("OpenURL " + GlobalURLs.OTHER_GAMES_LINK_GP));
        }
    }
}
