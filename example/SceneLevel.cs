/*
 * Sets up the networked level. PrefabCore adds the player prefab's tag, physics, stats and network
 * components. LevelCore builds the level objects: the character list fallback, the connection, the
 * player list, ground and spawn points, the character initializer, the flow controller and the
 * buttons. Point makes the spawn transforms, and LevelStatus, added by RegisterLevel, reports the
 * room and the local cat.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
    // Level_1_New's core: the room connection (offline panel, connection dialog), the player list with the cat skins,
    // spawn points, the game flow with the character initializer, the back and restart buttons (`click BackButton OnClick`,
    // `click RestartButton OnClick`, the dialog's `click ConnectionDialogButton OnClick`), and the player prefab's network
    // and stats parts.
    public static partial class Scenes
    {
        static partial void RegisterLevel()
        {
            Program.StatusParts.Add(LevelStatus);
        }

        static partial void PrefabCore(GameObject cat)
        {
            cat.tag = "Player";
            var view = cat.AddComponent<PhotonView>();
            var renderer = cat.AddComponent<Renderer>();
            // The cat's default material; the three other skin materials go to the player list's
            // NetworkCatMaterialManager in LevelCore.
            renderer.material = new Material("cat_default");
            cat.AddComponent<Rigidbody>();
            cat.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);
            var stats = cat.AddComponent<CharacterStats>();
            stats.walkStats = cat.AddComponent<WalkingStats>();
            stats.attackStats = cat.AddComponent<AttackStats>();
            stats.boostStats = cat.AddComponent<BoostStats>();
            // The same renderer goes to CharacterStats and NetworkCatMaterial, so both work on one
            // material.
            stats.characterRenderer = renderer;
            stats.cameraDistance = 4f;
            stats.lookatHeight = 0.3f;
            cat.AddComponent<NetworkPlayer>();
            cat.AddComponent<NetworkCatMaterial>().renderer = renderer;
            cat.AddComponent<NetworkInitRigidbody>();
        }

        static partial void LevelCore()
        {
            // Looked up by object name. A level loaded after the launch scene keeps that scene's
            // list, and one started directly gets the same two characters from CharactersForLevel.
            if (GameObject.Find("MainCharactersSingleton") == null) CharactersForLevel();

            new GameObject("OfflinePanel");
            var dialog = new GameObject("ConnectionDialog");
            // The dialog starts inactive; its button is parented to it explicitly.
            dialog.SetActive(false);
            Button("ConnectionDialogButton", dialog, "back").transform.parent = dialog.transform;
            var network = new GameObject("Network");
            network.AddComponent<NetworkConnector>();
            network.AddComponent<RoomConnector>();
            network.AddComponent<RoomConnectionHandler>().connectionDialog = dialog.AddComponent<ConnectionDialog>();
            network.AddComponent<NetworkAnalytics>();

            var players = new GameObject("NetworkPlayers");
            players.AddComponent<PhotonView>().viewID = 1;
            players.AddComponent<NetworkPlayerList>();
            players.AddComponent<NetworkCatMaterialManager>().CatMaterials = new List<Material>
                { new Material("cat_ginger"), new Material("cat_black"), new Material("cat_tabby") };

            var ground = new GameObject("Ground");
            // Centred at y -0.5 with height 1, the ground's top is at y 0 and it spans x and z
            // from -30 to 30; the spawn points sit 0.5 above it.
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);

            var spawns = new GameObject("SpawnPoints");
            var spawnController = spawns.AddComponent<NetworkSpawnController>();
            spawnController.spawnPoints = new[] { Point(spawns, "SpawnPoint1", new Vector3(-5f, 0.5f, 5f)),
                Point(spawns, "SpawnPoint2", new Vector3(5f, 0.5f, 5f)), Point(spawns, "SpawnPoint3", new Vector3(0f, 0.5f, -5f)) };
            var init = new GameObject("CharacterInitializer");
            var characterInit = init.AddComponent<MainCharacterInitializer>();
            // Default spawn at the origin, time challenge at z 10 and no door spawns;
            // BuildHouseLevel replaces all three for House 1.
            characterInit.defaultSpawnPoint = Point(spawns, "DefaultSpawnPoint", new Vector3(0f, 0.5f, 0f));
            characterInit.timeChallengeSpawnPoint = Point(spawns, "TimeChallengeSpawnPoint", new Vector3(0f, 0.5f, 10f));
            characterInit.doorSpawnPoints = new List<CharacterSpawnPoint>();
            init.AddComponent<ObjectInitializer>().characterInit = characterInit;
            new GameObject("GameFlow").AddComponent<GameflowController>();
            var back = Button("BackButton", null, "back");
            back.AddComponent<BackButtonReceiver>();
            Button("RestartButton", back, "restart");
        }

        static Transform Point(GameObject parent, string name, Vector3 position)
        {
            var point = new GameObject(name);
            point.transform.parent = parent.transform;
            // The position is set after parenting, so it is a world position whatever the parent's
            // transform.
            point.transform.position = position;
            return point.transform;
        }

        // The launch scene's character list, for a level started without it.
        static void CharactersForLevel()
        {
            var cat = Resources.Load(PlayerPrefabName) as GameObject;
            new GameObject("MainCharactersSingleton").AddComponent<MainCharacters>().characters = new List<CharacterData>
            {
                LaunchCharacter(0, "Tabby", cat, 1f, new WalkingPlayerStatsSerial()),
                LaunchCharacter(1, "Big Tom", cat, 1.3f, new WalkingPlayerStatsSerial { WALK_SPEED = 1.8f, RUN_SPEED = 4.5f, JUMP_SPEED = 4.5f }),
            };
        }

        static string LevelStatus()
        {
            // Outside the level this returns empty text, which Status drops.
            if (Application.loadedLevelName != Level) return "";
            Room room = PhotonNetwork.room;
            // Gives e.g. "room=none", or the room's text followed by offline or online.
            string text = "room=" + (room == null ? "none" : room + (PhotonNetwork.offlineMode ? " offline" : " online"));
            NetworkPlayer me = NetworkPlayer.MyInstance;
            // Before the local cat exists, only the room part is shown.
            if (me == null) return text + " cat=none";
            var stats = me.GetComponent<CharacterStats>();
            var walk = stats.walkStats.data;
            // The character shown is the list entry at the selected Character stuff index; e.g.
            // index 1 shows Big Tom.
            return text + " cat=" + me.name + " character=" + MainCharacters.Instance.characters[PrefsKeys.getSelectedStuff(PrefsKeys.StuffType.Character)].displayName
                + " mine=" + me.photonView.isMine + " owner=" + me.photonView.ownerId
                + " at=" + me.transform.position + " skin=" + me.GetComponent<NetworkCatMaterial>().renderer.material.name
                + " score=" + me.Score + string.Format(CultureInfo.InvariantCulture, " walk={0} run={1} jump={2} scale={3} lookat={4}",
                    walk.WALK_SPEED, walk.RUN_SPEED, walk.JUMP_SPEED, me.transform.localScale.x, stats.lookatHeight);
        }
    }
}
