/*
 * Tests level flow through console commands. "level" loads a level by way of the loading scene,
 * "unlock" buys one with gems, "record" sets a score and "rater" asks the rating check. The checks
 * cover load timing, the point the cat starts at, level prefs, rewards and the rating prompt's
 * limits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelProgressTests : Harness
    {
        static readonly LevelParams House1 = new LevelParams(PrefsKeys.LevelType.House, 1, 0), House2 = new LevelParams(PrefsKeys.LevelType.House, 2, 0),
            Garden1 = new LevelParams(PrefsKeys.LevelType.Garden, 1, 0);

        // The point the cat stands at once the level's room is joined and the cat made.
        string CatAt()
        {
            // 2.1 seconds covers the 2 second load time at medium quality. Only x and z are
            // compared, within 0.01. The result is null if the cat is at none of the named points.
            Run("wait 2.1");
            Vector3 cat = GameObject.Find("Player").transform.position;
            return new[] { "HouseDefault", "HouseTimeChallenge", "DoorFromHouse2" }.FirstOrDefault(name =>
                Mathf.Abs(GameObject.Find(name).transform.position.x - cat.x) < 0.01f && Mathf.Abs(GameObject.Find(name).transform.position.z - cat.z) < 0.01f);
        }

        [Fact]
        public void ALevelLoadsThroughTheLoadingSceneAfterTheLoadTimeAndStartsAtTheDefaultPoint()
        {
            Start();
            Run("wait 1", "level House 1 0");
            Assert.Equal(SceneManager.loading, Application.loadedLevelName);
            Assert.Equal(2f, QualityController.Instance.getTimeToLaunchGame()); // medium quality, set at launch
            // The load time is 2 seconds, so the loading scene is still open at 1.9 seconds and
            // the level is open at 2.1.
            Run("wait 1.9");
            Assert.Equal(SceneManager.loading, Application.loadedLevelName);
            Run("wait 0.2");
            Assert.Equal(Example.Scenes.HouseLevel, Application.loadedLevelName);
            // A level opened from the menu has no door-from level.
            Assert.Equal(PrefsKeys.LevelType.None, PrefsKeys.getDoorFrom().type);
            Assert.Equal("HouseDefault", CatAt());
            Assert.Equal(1, PrefsKeysMain.getLevelsLoaded());
        }

        [Fact]
        public void ComingBackThroughADoorStartsAtItsPointAndATimeChallengeAtTheChallengePoint()
        {
            Start();
            Run("wait 1", "level House 1 0", "wait 2.1", "level House 2 0", "wait 2.1");
            Assert.Equal(Example.Scenes.Level, Application.loadedLevelName);
            Run("level House 1 0", "wait 2.1");
            // Going from House 2 back to House 1 records House_2_0 as the door-from level, which
            // picks the door point.
            Assert.Equal("House_2_0", PrefsKeys.getDoorFrom().makeString());
            Assert.Equal("DoorFromHouse2", CatAt());
            Assert.False(GameState.Instance.timeChallenge);

            // The "tc" word starts a time challenge.
            Run("level House 1 0 tc", "wait 2.1");
            Assert.True(GameState.Instance.timeChallenge);
            Assert.Equal("HouseTimeChallenge", CatAt());

            // Coming from a level with no door point here (House 1: the door's type, another number) gives the default point.
            Run("level House 1 0", "wait 2.1");
            Assert.Equal("House_1_0", PrefsKeys.getDoorFrom().makeString());
            Assert.Equal("HouseDefault", CatAt());
        }

        [Fact]
        public void AnUnknownLevelLogsTheFailedLoadAndStaysInTheLoadingScene()
        {
            Start();
            Run("wait 1", "level Map 9 0", "wait 2.1");
            // Map 9 is not a known level, so the load throws, the exception is logged and the
            // loading scene stays open.
            Assert.True(Logged("ArgumentOutOfRangeException"));
            Assert.Equal(SceneManager.loading, Application.loadedLevelName);
        }

        [Fact]
        public void UnlockingWithGemsSavesTheLevelBoughtAndLoadsIt()
        {
            Start();
            // The arguments name House 2 0 and 5 gems, so 5 is added to the total gems spent.
            Run("wait 1", "unlock House 2 0 5");
            LevelPrefs prefs = PrefsKeys.loadLevelData(House2);
            Assert.True(prefs.unlocked && prefs.purchased);
            Assert.True(Levels.Instance.getLevelPrefs(House2).purchased);
            Assert.Equal(5, PrefsKeysMain.getTotalGemsSpent());
            Assert.True(Logged("GoogleAnalytics event buyItem/level/House_2_0"));
            Assert.Equal(SceneManager.loading, Application.loadedLevelName);
            Run("wait 2.1");
            Assert.Equal(Example.Scenes.Level, Application.loadedLevelName);
        }

        [Fact]
        public void ARecordPrintsItsRewardsAndUnlocksTheirLevelAtTheNextLaunch()
        {
            Start();
            Run("wait 1", "record House 2 0 320");
            // Raising the record from 0 to 320 crosses the 300 points that Garden 1 needs. Garden
            // 1 stays locked until the next launch.
            Assert.True(Logged("record House_2_0 0 -> 320, rewards: Level Garden_1_0 at 300 points"));
            Assert.False(PrefsKeys.loadLevelData(Garden1).unlocked);
            Assert.True(Levels.Instance.findUnlockRequirements(Garden1, out LevelUnlockRequirments needs));
            Assert.Equal(("House_2_0", 300, 0), (needs.level.makeString(), needs.points, needs.stars));
            // House 1 has no unlock requirement.
            Assert.False(Levels.Instance.findUnlockRequirements(House1, out needs));

            Start();
            Run("wait 1");
            Assert.True(PrefsKeys.loadLevelData(Garden1).unlocked);
            Assert.True(Levels.Instance.getLevelPrefs(Garden1).unlocked);
            // The record unlocks Garden 1, but House 2 itself is still locked.
            Assert.False(PrefsKeys.loadLevelData(House2).unlocked);
        }

        // House 1: 1/2/3 stars at 100/250/500, House 2 at 1 star and 50 gold at 2 stars.
        [Theory]
        [InlineData(0, 99, "")]
        [InlineData(0, 100, "Level")]
        [InlineData(100, 250, "Money")]
        [InlineData(0, 600, "Level,Money")]
        [InlineData(250, 600, "")]
        public void RewardsComeOnlyForThresholdsCrossedBetweenTheRecords(int previous, int record, string expected)
        {
            Start();
            // A reward counts when its threshold is above previous and no more than record. For 0
            // to 100, the 100 point star gives Level. For 100 to 250, only 250 is new, which gives
            // Money. For 250 to 600, 500 is crossed but has no reward.
            List<RewardData> rewards = Levels.Instance.getRewardsFromScore(previous, record, House1);
            Assert.Equal(expected, string.Join(",", rewards.Select(r => r.type)));
        }

        [Fact]
        public void TheRaterAsksAfter20LevelsThen100MoreAtMostTwiceAndNeverAfterYes()
        {
            Start();
            string Ask(int loaded, string args)
            {
                PrefsKeysMain.setLevelsLoaded(loaded);
                // The log is cleared so that Logged sees only this call.
                Host.Log.Clear();
                Run("rater " + args);
                return Logged("rater ask") ? "ask" : "no";
            }
            // 20 levels is not enough, and neither "0 3" nor "1 0" asks. At 21 it asks. The next
            // ask needs 122, which is 100 levels after the first ask. After two asks, even 500
            // does not ask.
            Assert.Equal("no", Ask(20, "1 1"));
            Assert.Equal("no", Ask(21, "0 3"));
            Assert.Equal("no", Ask(21, "1 0"));
            Assert.Equal("ask", Ask(21, "1 1"));
            Assert.Equal("no", Ask(121, "1 1"));
            Assert.Equal("ask", Ask(122, "1 1"));
            Assert.Equal("no", Ask(500, "1 1"));

            // Setup runs the game setup again, and the asked count is set back to 0. A "yes"
            // answer then stops all later asks.
            Setup();
            PrefsKeysMain.setRaterAskedCount(0);
            Run("rater yes");
            Assert.True(Logged("OpenURL market://details?id="));
            Assert.Equal("no", Ask(500, "1 1"));
        }
    }
}
