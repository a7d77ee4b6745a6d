/*
 * Registration runs each part's Register method in a fixed order and adds the stats status line.
 * It then builds the cat prefab from four prefab parts and registers the level builder. A part
 * with no body is skipped, as C# allows for partial methods.
 */
using UnityEngine;

namespace Example
{
    // The scenes the scripts load, built in code with only the objects and inspector values their jobs need.
    // Each part of the game fills its own partial methods in its own Scene*.cs file.
    public static partial class Scenes
    {
        /// <summary>
        /// Both the scene name registered for the level and, below, the name of the player prefab
        /// asset.
        /// </summary>
        public const string Level = "Level_1_New";
        public const string PlayerPrefabName = "Cat";

        public static void Register()
        {
            RegisterLaunch();
            RegisterMenu();
            // This must follow RegisterMenu so its Multiplayer builder replaces the menu's empty
            // one.
            RegisterMultiplayer();
            RegisterLevels();
            RegisterExtras();
            RegisterLevel();
            RegisterMovement();
            RegisterCamera();
            RegisterFun();
            Program.StatusParts.Add(StatsStatus);
            Host.Build(() =>
            {
                var cat = new GameObject(PlayerPrefabName);
                // PrefabCore runs first; the later parts add to the same cat object.
                PrefabCore(cat);
                PrefabMovement(cat);
                PrefabCamera(cat);
                PrefabFun(cat);
                // Registered under the same name that the simulated peer instantiates.
                Host.RegisterAsset(PlayerPrefabName, cat);
            });
            Host.RegisterScene(Level, BuildLevel);
        }

        // Level_1_New: single player (offline) and multiplayer (online).
        public static void BuildLevel()
        {
            // Later parts find objects by name or type, such as Ground, GameflowController,
            // NetworkPlayers, 3rdPersonCamera and Joystick. Those must exist by the time each part
            // runs, so this order matters.
            LevelCore();
            LevelMovement();
            LevelCamera();
            LevelFun();
            LevelMultiplayer();
            LevelExtras();
        }

        static partial void RegisterLaunch();
        static partial void RegisterMenu();
        static partial void RegisterMultiplayer();
        static partial void RegisterLevels();
        static partial void RegisterExtras();
        static partial void RegisterLevel();
        static partial void RegisterMovement();
        static partial void RegisterCamera();
        static partial void RegisterFun();
        static partial void PrefabCore(GameObject cat);
        static partial void PrefabMovement(GameObject cat);
        static partial void PrefabCamera(GameObject cat);
        static partial void PrefabFun(GameObject cat);
        static partial void LevelCore();
        static partial void LevelMovement();
        static partial void LevelCamera();
        static partial void LevelFun();
        static partial void LevelMultiplayer();
        static partial void LevelExtras();
    }
}
