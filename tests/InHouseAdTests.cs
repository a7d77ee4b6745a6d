/*
 * Tests the in-house ad campaigns. Campaign writes an edited copy of the sample campaign JSON into
 * the test's data folder. Load gives the resulting file URLs to InHouseAdController and steps
 * once. The assertions then read the controller's interstitial and banner queues, its parsed
 * campaigns, the click and display counters in prefs, and the Host log. The rule tests only call
 * Setup, so prefs can be written before any campaign is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InHouseAdTests : Harness
    {
        /// <summary>
        /// The path climbs four folders from the test binaries to example/campaigns/. It keeps its
        /// trailing slash because file names are appended to it by plain concatenation.
        /// </summary>
        static readonly string Sample = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../example/campaigns/"));
        string Folder => Path.Combine(DataDir, "campaigns") + "/";
        InHouseAdController Ads => InHouseAdController.Instance;

        // Writes the sample campaign with the given key/value changes (a null value drops the key, "conditions.x"
        // reaches inside) and its images taken from the sample folder; returns its file URL.
        string Campaign(string id, params object[] changes)
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(Sample + "cat_campaign.json"));
            json["ID"] = id;
            // Images are fetched from the sample folder, not from the test's data folder.
            json["texturesBaseUrl"] = new Uri(Sample).AbsoluteUri;
            // changes must come in key/value pairs. For "conditions.timeGameplay", target is
            // json["conditions"] and the key set is "timeGameplay". Only the first and last parts
            // of a dotted key are used.
            for (int i = 0; i < changes.Length; i += 2)
            {
                string[] key = ((string)changes[i]).Split('.');
                JsonData target = key.Length > 1 ? json[key[0]] : json;
                // JsonData is cast to IDictionary because that is how a key gets removed from it.
                if (changes[i + 1] == null) ((IDictionary)target).Remove(key[^1]);
                else target[key[^1]] = new JsonData(changes[i + 1]);
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Folder + id + ".json", json.ToJson());
            return new Uri(Folder + id + ".json").AbsoluteUri;
        }

        void Load(params string[] urls)
        {
            Ads.loadAdData(new List<string>(urls));
            // One step lets the controller act on the new list before the assertions read its
            // state.
            Host.Step();
        }

        [Fact]
        public void CampaignFromTheLaunchPropertiesShowsInMenuAndItsClickIsCountedAndKept()
        {
            Campaign("cat_campaign");
            // The properties file gives the base URL and the active names, and the launch reads it
            // through GAME_BRAINCLOUD_PROPERTIES. That is how the campaign arrives with no direct
            // Load call.
            File.WriteAllText(Folder + "properties.json", "{\"data\":{\"TEST_in_house_ads_base_url\":{\"value\":\"" + new Uri(Folder).AbsoluteUri
                + "\"},\"TEST_in_house_ads_active_names_android\":{\"value\":\"cat_campaign.json\"}}}");
            Settings["GAME_BRAINCLOUD_PROPERTIES"] = Folder + "properties.json";
            Start();
            Run("wait 1");
            Assert.True(File.Exists(Path.Combine(DataDir, "cat_interstitial_1.png")) && File.Exists(Path.Combine(DataDir, "cat_banner_1.png")));
            Assert.Equal("Menu", Application.loadedLevelName);
            // At 7.5 seconds after start no interstitial is showing yet; by 8.5 seconds one is.
            Run("wait 6.5");
            Assert.False(Ads.isDisplayingInterstitial);
            Run("wait 1");
            Assert.True(Ads.isDisplayingInterstitial && GameObject.Find("InHouseAdInterstitialGraphics") != null);

            Run("click InHouseAdInterstitialGraphics OnClick", "wait 1");
            Assert.True(Logged("OpenURL https://example.com/second-cat-game/android"));
            Assert.True(Logged("InHouseAdInterstitial/InterstitialClickedTotal/cat_interstitial_1.png/"));
            // The true argument selects the interstitial counter.
            Assert.Equal(1, PrefsKeysInHouseAds.getAdClickedCnt("cat_campaign", true));
            Assert.False(Ads.isDisplayingInterstitial);

            // The restart keeps the data folder and the prefs, so the saved click is still there.
            // The test expects no web load and no ad in the next 15 seconds.
            Start();
            Run("wait 15");
            Assert.False(Logged("LOADED FROM WEB"));
            Assert.False(Ads.isDisplayingInterstitial || Ads.isDisplayingBanner);
        }

        [Theory]
        [InlineData("showFreeUsers", 0, "", false, false)]
        [InlineData("showPaidUsers", 0, "inapps", false, false)]
        [InlineData("showPaidUsers", 0, "adsOff", false, false)]
        [InlineData("ID", "x", "clicked", false, false)]
        [InlineData("targetGameName", "ClickedGame", "highest", false, false)]
        [InlineData("conditions.timeGameplay", ">600", "", false, false)]
        [InlineData("conditions.timeGameplay", "<600", "played", false, false)]
        [InlineData("conditions.timeSinceLastInapp", ">600", "inapps played lastInapp", false, false)]
        [InlineData("conditions.timeSinceLastInapp", "<200", "inapps played lastInapp", false, false)]
        [InlineData("textureInterstitialNames", "", "", false, false)]
        [InlineData("scenesInterstitialAvailable", "", "", false, true)]
        [InlineData("scenesBannerAvailable", "", "", true, false)]
        [InlineData("maxDisplayCountInterstitial", 3, "interstitial shown3", false, true)]
        [InlineData("maxDisplayCountBanner", 3, "shown3", true, true)]
        [InlineData("maxDisplayCountBanner", 2, "shown3", true, false)]
        [InlineData("maxClickedCountBanner", 0, "bannerClicked", true, false)]
        public void EachRuleKeepsTheCampaignOutOfItsQueues(string key, object value, string prefs, bool interstitial, bool banner)
        {
            // Each row changes one key of campaign "x" and sets prefs named by words in prefs,
            // which are matched with Contains. "ok" is the unchanged control campaign and must
            // stay in both queues. The two bools say whether "x" stays in the interstitial and
            // banner queues. With "shown3", x has been shown three times: a limit of 3 keeps it, a
            // limit of 2 drops it.
            Setup();
            if (prefs.Contains("inapps")) PrefsKeysMain.setInapsBought(1);
            if (prefs.Contains("adsOff")) PrefsKeysMain.setAdsEnabled(false);
            if (prefs.Contains("played")) PrefsKeysMain.setTotalTimePlayed(1000f);
            if (prefs.Contains("lastInapp")) PrefsKeysMain.setLastInappGameplayTime(700f);
            if (prefs.Contains("clicked")) PrefsKeysInHouseAds.addAdClickedCnt("x", true);
            if (prefs.Contains("highest")) PrefsKeysInHouseAds.setHighestPriorityClicked("ClickedGame", 1);
            // The bool selects the interstitial counter only when prefs also contains
            // "interstitial".
            if (prefs.Contains("shown3")) PrefsKeysInHouseAds.setAdDisplayedCnt("x", 3, prefs.Contains("interstitial"));
            if (prefs.Contains("bannerClicked")) PrefsKeysInHouseAds.addAdClickedCnt("x", false);

            Load(Campaign("ok"), Campaign("x", key, value));
            Assert.Equal(interstitial ? new[] { "ok", "x" } : new[] { "ok" }, Ads.activeInHouseAdsInterstitials);
            Assert.Equal(banner ? new[] { "ok", "x" } : new[] { "ok" }, Ads.activeInHouseAdsBanners);
        }

        [Fact]
        public void QueuesFollowPriorityAndAShownCampaignThatMixesGoesLast()
        {
            // The campaigns are loaded in the order third, first, second, so the queue order comes
            // from priority, where lower numbers go first.
            Start(SceneManager.mainMenu);
            Load(Campaign("third", "priority", 3), Campaign("first", "priority", 1, "allowMixingInterstitialWithLowerPriority", 1),
                Campaign("second", "priority", 2));
            Assert.Equal(new[] { "first", "second", "third" }, Ads.activeInHouseAdsInterstitials);

            Run("wait 9");
            Assert.Equal("first", Ads.inHouseAds[Ads.currentlyShowingInterstitial].serverData.ID);
            // Only "first" allows mixing, and once shown it moves to the back of the interstitial
            // queue. The banner queue keeps its order.
            Assert.Equal(new[] { "second", "third", "first" }, Ads.activeInHouseAdsInterstitials);
            Assert.Equal(new[] { "first", "second", "third" }, Ads.activeInHouseAdsBanners);

            Run("click InHouseAdCloseButton OnClick", "wait 61");
            Assert.Equal("second", Ads.inHouseAds[Ads.currentlyShowingInterstitial].serverData.ID);
            Assert.Equal(new[] { "third", "first", "second" }, Ads.activeInHouseAdsInterstitials);
        }

        [Fact]
        public void TheBannerKeyClicksOnlyAShownBannerAndOncePerPress()
        {
            Start(SceneManager.mainMenu);
            Load(Campaign("x"));
            // The first press comes before any banner is showing, so it must not count as a click.
            Run("key b", "wait 4.5");
            Assert.True(Ads.isDisplayingBanner);
            // Holding the key for five frames still counts as one click. The click hides the
            // banner and an interstitial is showing afterwards.
            Run("hold b", "frames 5", "release b");
            Assert.Equal(1, PrefsKeysInHouseAds.getAdClickedCnt("x", false));
            Assert.True(Ads.isDisplayingInterstitial && !Ads.isDisplayingBanner);
        }

        [Fact]
        public void EveryKeyIsRequired()
        {
            Setup();
            // A separate campaign is loaded for each top-level key of the sample, each one missing
            // that key. ID is skipped because it also names the file. Since none is accepted,
            // inHouseAds stays null.
            foreach (string key in ((IDictionary)JsonMapper.ToObject(File.ReadAllText(Sample + "cat_campaign.json"))).Keys)
                if (key != "ID") Load(Campaign("x" + key, key, null));
            Assert.Null(Ads.inHouseAds);
            Assert.Empty(Ads.activeInHouseAdsInterstitials);
        }

        [Fact]
        public void ImagesAreTakenFromTheDataFolderAndNamesLeavingItAreRefused()
        {
            Setup();
            Directory.CreateDirectory(DataDir);
            // The banner image is put in the data folder first, and the test expects no load
            // attempt for it to be logged.
            File.Copy(Sample + "cat_banner_1.png", Path.Combine(DataDir, "cat_banner_1.png"));
            Load(Campaign("x", "textureInterstitialNames", "cat_interstitial_1.png,../cat_interstitial_1.png"));
            Assert.True(Logged("invalid picture name ../cat_interstitial_1.png"));
            Assert.False(File.Exists(Path.Combine(DataDir, "../cat_interstitial_1.png")));
            Assert.False(Logged("LoadGraphicAttempted/cat_banner_1.png_id_x"));
            // The accepted path is DataDir joined with a forward slash. The "../" name is refused
            // and nothing is written outside the folder.
            Assert.Equal(new[] { DataDir + "/cat_interstitial_1.png" }, Ads.inHouseAds[0].processedData.textureInterstitialActivePaths);
            Assert.Equal(new[] { "x" }, Ads.activeInHouseAdsInterstitials);
        }
    }
}
