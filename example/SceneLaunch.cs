/*
 * Registers the launch scene's builder, a placeholder main menu and a status part with the launch
 * count. BuildBackendConnector builds the launch scene from three groups. First come the backend
 * and stats objects, then a prefs object whose initializers reference each other. Last are the
 * level, character and stuff lists, filled in by LaunchLevel, LaunchCharacter and LaunchStuff.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    // The launch scene (SceneManager.backendConnector): the backend sign-in, the prefs set-up and the singletons the
    // game finds by name and keeps across scenes (levels, characters, stuff, stats counter).
    public static partial class Scenes
    {
        static partial void RegisterLaunch()
        {
            Host.RegisterScene(SceneManager.backendConnector, BuildBackendConnector);
            Host.RegisterScene(SceneManager.mainMenu, () => { }); // empty until RegisterMenu (run later) replaces it
            Program.StatusParts.Add(() => "launches=" + PrefsKeysMain.getLaunchCnt(0) + " moreGames=" + GlobalURLs.getOtherGamesLinkWithPlatform());
        }

        public static void BuildBackendConnector()
        {
            new GameObject("BrainCloudConnect").AddComponent<BrainCloudConnect>();
            new GameObject("BrainCloudStats").AddComponent<BrainCloudStats>();
            new GameObject("UnityAnalyticsController").AddComponent<UnityAnalyticsController>();
            new GameObject("GeneralStatsCounter").AddComponent<GeneralStatsCounter>();

            // The quality initializer, both platform settings and the main and outer prefs
            // initializers share one object; each initializer is handed the one it depends on.
            var prefs = new GameObject("PrefsInitializer");
            var quality = prefs.AddComponent<QualityInitializer>();
            quality.androidSettings = prefs.AddComponent<QualityAndroidSettings>();
            quality.iosSettings = prefs.AddComponent<QualityIOSSettings>();
            var main = prefs.AddComponent<MainPrefsInitializer>();
            main.qualityInit = quality;
            main.musicOn = main.soundOn = true;
            main.musicVolume = 0.7f;
            main.soundVolume = 1f;
            // Starting values: 100 gold, 5 gems, music at 0.7 and sound at full volume.
            main.GOLD = 100;
            main.GEMS = 5;
            prefs.AddComponent<PrefsInitializer>().mainPrefsInitializer = main;

            var house1 = new LevelParams(PrefsKeys.LevelType.House, 1, 0);
            var house2 = new LevelParams(PrefsKeys.LevelType.House, 2, 0);
            var garden1 = new LevelParams(PrefsKeys.LevelType.Garden, 1, 0);
            var levels = new GameObject("Levels").AddComponent<Levels>();
            levels.firstLevelParams = house1;
            // House 1 is unlocked by default and unlocks House 2 at 1 star, with 50 gold at 2
            // stars. House 2 unlocks Garden 1 at 300 points, and Garden 1 gives 2 gems at 3 stars.
            // The three ints are the point thresholds per star, e.g. House 1 needs 100, 250 and
            // 500.
            levels.levels = new List<LevelData>
            {
                LaunchLevel(house1, HouseLevel, true, 100, 250, 500,
                    new RewardData { type = RewardData.RewardType.Level, levelParams = house2, starsToUnlock = 1 },
                    new RewardData { type = RewardData.RewardType.Money, gold = 50, starsToUnlock = 2 }),
                LaunchLevel(house2, Level, false, 150, 300, 600,
                    new RewardData { type = RewardData.RewardType.Level, levelParams = garden1, pointsToUnlock = 300 }),
                LaunchLevel(garden1, Level, false, 200, 400, 800,
                    new RewardData { type = RewardData.RewardType.Money, gems = 2, starsToUnlock = 3 }),
            };

            // Both characters share this prefab; it is null when the resource is missing or is not
            // a GameObject.
            var cat = Resources.Load(PlayerPrefabName) as GameObject;
            var characters = new GameObject("MainCharactersSingleton").AddComponent<MainCharacters>();
            characters.characters = new List<CharacterData>
            {
                LaunchCharacter(0, "Tabby", cat, 1f, new WalkingPlayerStatsSerial()),
                LaunchCharacter(1, "Big Tom", cat, 1.3f, new WalkingPlayerStatsSerial { WALK_SPEED = 1.8f, RUN_SPEED = 4.5f, JUMP_SPEED = 4.5f }),
            };

            var stuff = new GameObject("StuffSingleton").AddComponent<StuffSingleton>();
            stuff.hats = new List<StuffData> { LaunchStuff(PrefsKeys.StuffType.Hat, 0, "Cap", 50, 0), LaunchStuff(PrefsKeys.StuffType.Hat, 1, "Crown", 0, 5) };
            stuff.collars = new List<StuffData> { LaunchStuff(PrefsKeys.StuffType.Collar, 0, "Bell collar", 30, 0) };
            // Shoes get an empty list rather than null.
            stuff.shoes = new List<StuffData>();
            stuff.glasses = new List<StuffData> { LaunchStuff(PrefsKeys.StuffType.Glasses, 0, "Sunglasses", 80, 0) };
        }

        /// <summary>
        /// The rewards are copied into a new list, in the order given.
        /// </summary>
        static LevelData LaunchLevel(LevelParams p, string scene, bool unlocked, int one, int two, int three, params RewardData[] rewards) =>
            new LevelData { levelParams = p, sceneName = scene, unlockedByDefault = unlocked, pointsOneStar = one, pointsTwoStar = two,
                pointsThreeStar = three, rewards = new List<RewardData>(rewards) };

        /// <summary>
        /// Only character 0 gets true for the last three StuffParams flags: Tabby gets (Character,
        /// 0, true, true, true, true) and Big Tom (Character, 1, true, false, false, false). Attack
        /// and boost stats start as fresh default objects.
        /// </summary>
        static CharacterData LaunchCharacter(int number, string name, GameObject prefab, float scale, WalkingPlayerStatsSerial stats) =>
            new CharacterData { displayName = name, characterPrefab = prefab, scale = scale, stats = stats,
                attackStats = new AttackPlayerStatsSerial(), boostStats = new BoostPlayerStatsSerial(),
                prefsParams = new StuffParams(PrefsKeys.StuffType.Character, number, true, number == 0, number == 0, number == 0) };

        /// <summary>
        /// Every item gets all three trailing flags false and an empty CenterPoint array rather
        /// than null.
        /// </summary>
        static StuffData LaunchStuff(PrefsKeys.StuffType type, int number, string name, int gold, int gems) =>
            new StuffData { displayName = name, gold = gold, gems = gems, CenterPoint = new Transform[0],
                prefsParams = new StuffParams(type, number, true, false, false, false) };
    }
}
