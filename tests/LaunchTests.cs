/*
 * Tests the launch sequence. It writes a properties file into the data folder and points
 * GAME_BRAINCLOUD_PROPERTIES at it. Other settings set the platform, turn off internet or force a
 * sign-in status. Assertions check the loaded scene, the log, the prefs, the ad URLs and the
 * static more-games link fields.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LaunchTests : Harness, IDisposable
    {
        /// <summary>
        /// These are read once, before any test changes them, so Dispose can put them back.
        /// </summary>
        static readonly string IosLink = GlobalURLs.OTHER_GAMES_LINK, AndroidLink = GlobalURLs.OTHER_GAMES_LINK_GP;
        const string Links = "\"TEST_more_games_link_android\": {\"value\": \"https://example.com/more-android\"}, "
            + "\"TEST_more_games_link_ios\": {\"value\": \"https://example.com/more-ios\"}";

        /// <summary>
        /// The caller passes comma-joined JSON members, which are wrapped as {"data": {...}}.
        /// </summary>
        string Properties(string data)
        {
            Directory.CreateDirectory(DataDir);
            string path = Path.Combine(DataDir, "properties.json");
            File.WriteAllText(path, "{\"data\": {" + data + "}}");
            return path;
        }

        string StoredId(string key) => PlayerPrefs.GetString(key, "");

        // The links are static, as in the game: put the defaults back for the next test.
        void IDisposable.Dispose()
        {
            GlobalURLs.OTHER_GAMES_LINK = IosLink;
            GlobalURLs.OTHER_GAMES_LINK_GP = AndroidLink;
            Dispose();
        }

        [Fact]
        public void LaunchSetsUpPrefsSignsInSavesTheLinksAndOpensTheMenuThenTheNextLaunchReadsThemBack()
        {
            // The campaigns folder is never created. The test only checks the URLs that were built
            // and the attempt logged.
            string campaigns = "file://" + Path.Combine(DataDir, "campaigns") + "/";
            Settings["GAME_BRAINCLOUD_PROPERTIES"] = Properties(Links + ", \"TEST_in_house_ads_base_url\": {\"value\": \"" + campaigns
                + "\"}, \"TEST_in_house_ads_active_names_android\": {\"value\": \"summer,winter.json\"}");
            Start();
            Run("wait 1");
            Assert.True(Logged("brainCloud: authenticate anonymous") && Logged("propertiess Success"));
            Assert.True(Logged("GoogleAnalytics event BrainCloud/BCSuccessReadPropertiesFirst"));
            Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
            Assert.Equal("https://example.com/more-android", PrefsKeysBackend.getAndroidMoreGamesLink(""));
            Assert.Equal("https://example.com/more-ios", PrefsKeysBackend.getIOSMoreGamesLink(""));
            // "summer" has no extension and becomes summer.txt, while "winter.json" is kept as it
            // is.
            Assert.Equal(new[] { campaigns + "summer.txt", campaigns + "winter.json" }, BrainCloudStats.Instance.inHouseAdsUrls);
            Assert.True(Logged("InHouseAdConnection/LoadAdDataAttempted/winter.json"));
            Assert.Equal(1, PrefsKeysMain.getLaunchCnt(0));
            // A first launch starts with 100 gold and quality 1, with House 1 unlocked and House 2
            // locked.
            Assert.Equal(100, PrefsKeysMain.getGold(0));
            Assert.Equal(1, PrefsKeysMain.getQuality(0));
            Assert.True(PrefsKeys.loadLevelData(new LevelParams(PrefsKeys.LevelType.House, 1, 0)).unlocked);
            Assert.False(PrefsKeys.loadLevelData(new LevelParams(PrefsKeys.LevelType.House, 2, 0)).unlocked);

            // Next launch: the properties read fails, the links saved last time apply.
            GlobalURLs.OTHER_GAMES_LINK_GP = AndroidLink;
            Settings.Remove("GAME_BRAINCLOUD_PROPERTIES");
            Start();
            Run("wait 1");
            Assert.True(Logged("propertiess FAILURE"));
            Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
            Assert.Equal(2, PrefsKeysMain.getLaunchCnt(0));
            // The static link was reset to its default before this launch, so this value can only
            // come from the prefs saved by the first launch.
            Assert.Equal("https://example.com/more-android", GlobalURLs.OTHER_GAMES_LINK_GP);
        }

        [Fact]
        public void AnIosLaunchLoadsTheIosCampaignsAndTakesTheIosReplayThreshold()
        {
            // With the iPhone platform, the Android names ("NONE") are ignored and only the iOS
            // names are used.
            Settings["GAME_PLATFORM"] = "IPhonePlayer";
            Settings["GAME_BRAINCLOUD_PROPERTIES"] = Properties("\"TEST_in_house_ads_base_url\": {\"value\": \"file:///ads/\"}, "
                + "\"TEST_in_house_ads_active_names_android\": {\"value\": \"NONE\"}, \"TEST_in_house_ads_active_names_ios\": {\"value\": \"ios.json\"}");
            Start();
            Run("wait 1");
            Assert.Equal(new[] { "file:///ads/ios.json" }, BrainCloudStats.Instance.inHouseAdsUrls);
            Assert.Equal(1, QualitySettings.GetQualityLevel());
            Assert.True(PrefsKeysMain.getReplaysOn());
        }

        [Fact]
        public void OfflineLaunchSkipsTheBackendAndOpensTheMenu()
        {
            Settings["GAME_INTERNET"] = "none";
            Start();
            Run("wait 1");
            Assert.True(Logged("NO INTERNET CONNECTION, SKIPPING BACKEND"));
            Assert.False(Logged("brainCloud: authenticate anonymous"));
            Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
            Assert.Equal(1, PrefsKeysMain.getLaunchCnt(0));
        }

        [Fact]
        public void FailedSignInOpensTheMenuAndOnlyStatus202ClearsTheStoredIds()
        {
            // A 500 status still opens the menu and keeps the stored anonymous id.
            Settings["GAME_BRAINCLOUD_AUTH_STATUS"] = "500";
            Start();
            Run("wait 1");
            Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
            Assert.True(Logged("GoogleAnalytics event BrainCloud/BCErrorAuthenticate500"));
            Assert.NotEqual("", StoredId("brainCloud.anonymousId"));

            // A 202 status clears the stored id, and the properties are not read. StoredId returns
            // "" when no id is stored.
            Settings["GAME_BRAINCLOUD_AUTH_STATUS"] = "202";
            Start();
            Run("wait 1");
            Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
            Assert.Equal("", StoredId("brainCloud.anonymousId"));
            Assert.False(Logged("brainCloud: read properties"));
        }

        [Theory]
        [InlineData("")]
        [InlineData(", \"TEST_in_house_ads_base_url\": {\"value\": \"file:///nowhere/\"}, \"TEST_in_house_ads_active_names_android\": {\"value\": \"NONE\"}")]
        public void PropertiesWithoutCampaignsSaveTheLinksAndLeaveTheAdsAlone(string ads)
        {
            Settings["GAME_BRAINCLOUD_PROPERTIES"] = Properties(Links + ads);
            Start();
            Run("wait 1");
            Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
            Assert.Equal("https://example.com/more-android", PrefsKeysBackend.getAndroidMoreGamesLink(""));
            Assert.Empty(BrainCloudStats.Instance.inHouseAdsUrls);
            Assert.Null(GameObject.Find("InHouseAdController"));
        }
    }
}
