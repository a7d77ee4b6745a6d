/*
 * Registers the loading scene and the House 1 scene, the level, unlock, record and rater commands,
 * and a status part for level progress. Commands parse their words before any game call, so bad
 * words reach Run as "bad arguments". Exceptions from game calls made through Call are only
 * logged. BuildHouseLevel builds the regular level, then replaces the character initializer's
 * spawn points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
    // Level progress: the loading scene, a second level scene (House 1) with its spawn points, and the calls the missing
    // level-select, shop and end-of-level screens would make: `level <type> <number> <part> [tc]`,
    // `unlock <type> <number> <part> <gems>`, `record <type> <number> <part> <score>`, `rater <record 0|1> <stars>`, `rater yes`.
    public static partial class Scenes
    {
        public const string HouseLevel = "Level_House_1";

        static partial void RegisterLevels()
        {
            Host.RegisterScene(SceneManager.loading, BuildLoading);
            Host.RegisterScene(HouseLevel, BuildHouseLevel);
            Program.Commands["level"] = a =>
            {
                LevelParams level = ParseLevel(a);
                // A fifth word "tc" sets the last argument, e.g. "level house 1 0 tc".
                Call(() => Levels.Instance.loadLevel(level, true, a.Length > 4 && a[4] == "tc"));
                Host.Step();
            };
            Program.Commands["unlock"] = a =>
            {
                LevelParams level = ParseLevel(a);
                // Parsed outside Call, so a bad gem count is reported by Run instead of logged.
                int gems = int.Parse(a[4]);
                Call(() => LevelUnlockController.unlockLevel(gems, level));
                // Reads the saved level data back after the unlock to log its flags and the total
                // gems spent.
                LevelPrefs prefs = PrefsKeys.loadLevelData(level);
                Debug.Log("level " + level.makeString() + " unlocked=" + prefs.unlocked + " purchased=" + prefs.purchased + " gemsSpent=" + PrefsKeysMain.getTotalGemsSpent());
                Host.Step();
            };
            Program.Commands["record"] = a =>
            {
                LevelParams level = ParseLevel(a);
                // The old record is read before anything is saved, and the rewards are worked out
                // from the old score to the new one.
                int score = int.Parse(a[4]), previous = PrefsKeys.getLevelKeyInt(level, PrefsKeys.LevelKey.Record);
                List<RewardData> rewards = Levels.Instance.getRewardsFromScore(previous, score, level);
                // Only a higher score is saved: a record of 300 and a score of 200 leave 300.
                if (score > previous) PrefsKeys.setLevelKeyInt(level, PrefsKeys.LevelKey.Record, score);
                Debug.Log("record " + level.makeString() + " " + previous + " -> " + score + ", rewards: "
                    + (rewards.Count == 0 ? "none" : string.Join(", ", rewards.Select(Describe))));
            };
            Program.Commands["rater"] = a =>
            {
                // "rater yes" only records the yes click. Otherwise a[1] "1" means a record and
                // a[2] is the stars, e.g. "rater 1 3".
                if (a[1] == "yes") { RaterController.raterYesClicked(); return; }
                bool ask = RaterController.shouldAskForRater(a[1] == "1", int.Parse(a[2]));
                Debug.Log("rater " + (ask ? "ask" : "no") + " (levels loaded " + PrefsKeysMain.getLevelsLoaded() + ")");
                if (ask) RaterController.saveRaterDisplayed();
            };
            Program.StatusParts.Add(LevelsStatus);
        }

        // A screen's button call: an exception is logged and play goes on, as in Unity.
        static void Call(Action call)
        {
            // Catches every exception type, unlike Run, which catches only two.
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// The level type name is matched ignoring case, so "Garden 1 0" and "garden 1 0" both give
        /// Garden, 1, 0; an unknown name throws FormatException.
        /// </summary>
        static LevelParams ParseLevel(string[] a) =>
            new LevelParams(Enum.TryParse(a[1], true, out PrefsKeys.LevelType type) ? type : throw new FormatException(), int.Parse(a[2]), int.Parse(a[3]));

        /// <summary>
        /// Points take precedence over stars: House 2's reward reads "Level &lt;level&gt; at 300
        /// points", and House 1's money reward reads "Money 50 gold 0 gems at 2 stars".
        /// </summary>
        static string Describe(RewardData r) =>
            r.type + (r.type == RewardData.RewardType.Level ? " " + r.levelParams.makeString() : r.type == RewardData.RewardType.Money ? " " + r.gold + " gold " + r.gems + " gems" : "")
            + (r.pointsToUnlock != 0 ? " at " + r.pointsToUnlock + " points" : " at " + r.starsToUnlock + " stars");

        // The loading scene: its quality controller gives the load time per quality level (low, medium, high).
        public static void BuildLoading()
        {
            new GameObject("QualityController").AddComponent<QualityController>().androidSettings = new List<QualityLevelParams>
                { new QualityLevelParams { sceneLoadTime = 3f }, new QualityLevelParams { sceneLoadTime = 2f }, new QualityLevelParams { sceneLoadTime = 1f } };
            new GameObject("Loading").AddComponent<LoadingSceneController>();
        }

        // House 1: the game level with its own spawn points; the door point is where the cat comes in from House 2.
        public static void BuildHouseLevel()
        {
            BuildLevel();
            // Must come after BuildLevel, since the initializer found here gets the house spawn
            // points written over its own.
            var init = UnityEngine.Object.FindObjectOfType<MainCharacterInitializer>();
            var points = new GameObject("HouseSpawnPoints");
            init.defaultSpawnPoint = Point(points, "HouseDefault", new Vector3(2f, 0.5f, -3f));
            init.timeChallengeSpawnPoint = Point(points, "HouseTimeChallenge", new Vector3(-8f, 0.5f, 4f));
            var door = Point(points, "DoorFromHouse2", new Vector3(-10f, 0.5f, -10f)).gameObject.AddComponent<CharacterSpawnPoint>();
            door.cameFromLevel = new LevelParams(PrefsKeys.LevelType.House, 2, 0);
            init.doorSpawnPoints = new List<CharacterSpawnPoint> { door };
        }

        static string LevelsStatus()
        {
            Levels levels = Levels.Instance;
            if (levels == null) return null;
            // Lists every level whose saved data says unlocked, joined by commas.
            string text = "unlocked=" + string.Join(",", levels.levels.Where(l => PrefsKeys.loadLevelData(l.levelParams).unlocked).Select(l => l.levelParams.makeString()));
            // Level details are added only while a level is active and its scene is the one
            // loaded.
            if (!levels.isLevelActive || Application.loadedLevelName != levels.getLevelScene(levels.getActiveLevel())) return text;
            // Found by object name, not by the Player tag the prefab gets.
            GameObject cat = GameObject.Find("Player");
            return text + " level=" + levels.getActiveLevel().makeString() + " from=" + PrefsKeys.getDoorFrom().makeString()
                + " tc=" + PrefsKeys.getTimeChallengeActive() + " cat=" + (cat == null ? "none" : cat.transform.position.ToString());
        }
    }
}
