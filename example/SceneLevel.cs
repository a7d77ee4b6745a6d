using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
    // Level_1_New's core: the room connection (offline panel, connection dialog), the player list with the cat skins,
    // spawn points, the game flow with the character initializer, the back button (`click BackButton back`,
    // `click BackButton restart`, `click ConnectionDialog back`), and the player prefab's network and stats parts.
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
            renderer.material = new Material("cat_default");
            cat.AddComponent<Rigidbody>();
            cat.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 1f);
            var stats = cat.AddComponent<CharacterStats>();
            stats.walkStats = cat.AddComponent<WalkingStats>();
            stats.attackStats = cat.AddComponent<AttackStats>();
            stats.boostStats = cat.AddComponent<BoostStats>();
            stats.characterRenderer = renderer;
            stats.cameraDistance = 4f;
            stats.lookatHeight = 0.3f;
            cat.AddComponent<NetworkPlayer>();
            cat.AddComponent<NetworkCatMaterial>().renderer = renderer;
            cat.AddComponent<NetworkInitRigidbody>();
        }

        static partial void LevelCore()
        {
            if (GameObject.Find("MainCharactersSingleton") == null) CharactersForLevel();

            new GameObject("OfflinePanel");
            var dialog = new GameObject("ConnectionDialog");
            dialog.SetActive(false);
            var network = new GameObject("Network");
            network.AddComponent<NetworkConnector>();
            network.AddComponent<RoomConnector>();
            network.AddComponent<RoomConnectionHandler>().connectionDialog = dialog.AddComponent<ConnectionDialog>();
            network.AddComponent<NetworkAnalytics>();
            network.AddComponent<RoomAnalytics>();

            var players = new GameObject("NetworkPlayers");
            players.AddComponent<PhotonView>().viewID = 1;
            players.AddComponent<NetworkPlayerList>();
            players.AddComponent<NetworkCatMaterialManager>().CatMaterials = new List<Material>
                { new Material("cat_ginger"), new Material("cat_black"), new Material("cat_tabby") };

            var ground = new GameObject("Ground");
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);

            var spawns = new GameObject("SpawnPoints");
            var spawnController = spawns.AddComponent<NetworkSpawnController>();
            spawnController.spawnPoints = new[] { Point(spawns, "SpawnPoint1", new Vector3(-5f, 0.5f, 5f)),
                Point(spawns, "SpawnPoint2", new Vector3(5f, 0.5f, 5f)), Point(spawns, "SpawnPoint3", new Vector3(0f, 0.5f, -5f)) };
            var init = new GameObject("CharacterInitializer");
            var characterInit = init.AddComponent<MainCharacterInitializer>();
            characterInit.defaultSpawnPoint = Point(spawns, "DefaultSpawnPoint", new Vector3(0f, 0.5f, 0f));
            characterInit.timeChallengeSpawnPoint = Point(spawns, "TimeChallengeSpawnPoint", new Vector3(0f, 0.5f, 10f));
            characterInit.doorSpawnPoints = new List<CharacterSpawnPoint>();
            new GameObject("BackButton").AddComponent<BackButtonReceiver>();
        }

        static Transform Point(GameObject parent, string name, Vector3 position)
        {
            var point = new GameObject(name);
            point.transform.parent = parent.transform;
            point.transform.position = position;
            return point.transform;
        }

        // The character list, for a level started without the launch scene that keeps it.
        static void CharactersForLevel()
        {
            var cat = Resources.Load(PlayerPrefabName) as GameObject;
            new GameObject("MainCharactersSingleton").AddComponent<MainCharacters>().characters = new List<CharacterData>
            {
                new CharacterData { displayName = "Tom", characterPrefab = cat, mass = 1f, scale = 1f, cameraDistance = 4f,
                    stats = new WalkingPlayerStatsSerial(), attackStats = new AttackPlayerStatsSerial(), boostStats = new BoostPlayerStatsSerial(),
                    prefsParams = new StuffParams(PrefsKeys.StuffType.Character, 0, true, true, true, true) },
                new CharacterData { displayName = "Bella", characterPrefab = cat, mass = 0.8f, scale = 0.8f, cameraDistance = 3f, lookatHeight = 0.25f,
                    stats = new WalkingPlayerStatsSerial { WALK_SPEED = 2.5f, RUN_SPEED = 6f, JUMP_SPEED = 6f },
                    attackStats = new AttackPlayerStatsSerial { range = 0.8f }, boostStats = new BoostPlayerStatsSerial(),
                    prefsParams = new StuffParams(PrefsKeys.StuffType.Character, 1, true, true, false, false) },
            };
        }

        static string LevelStatus()
        {
            if (Application.loadedLevelName != Level) return "";
            Room room = PhotonNetwork.room;
            string text = "room=" + (room == null ? "none" : room + (PhotonNetwork.offlineMode ? " offline" : " online"));
            NetworkPlayer me = NetworkPlayer.MyInstance;
            if (me == null) return text + " cat=none";
            var stats = me.GetComponent<CharacterStats>();
            var walk = stats.walkStats.data;
            return text + " cat=" + me.name + " mine=" + me.photonView.isMine + " owner=" + me.photonView.ownerId
                + " at=" + me.transform.position + " skin=" + me.GetComponent<NetworkCatMaterial>().renderer.material.name
                + " score=" + me.Score + string.Format(CultureInfo.InvariantCulture, " walk={0} run={1} jump={2} scale={3} mass={4}",
                    walk.WALK_SPEED, walk.RUN_SPEED, walk.JUMP_SPEED, me.transform.localScale.x, me.rigidbody.mass);
        }
    }
}
