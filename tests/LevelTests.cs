/*
 * Drives Level_1_New through the scripted host and checks how the level connects, spawns the local
 * cat and is left. Some tests start at the launch scene and click into the level. Others use
 * StartLevel, which sets the static room choice and the offline flag before loading the level
 * directly. Each test checks the game's singletons and scene objects after a few seconds of
 * simulated time. Most finish with Clean, which fails if an exception or error line reached the
 * host log. A GAME_PHOTON entry in Settings makes connecting fail, and it is removed when a later
 * step needs a normal connection.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelTests : Harness
    {
        // Level_1_New as the menu opens it: single player sets offline mode first, multiplayer stays online.
        void StartLevel(bool offline, bool timeChallenge = false, string roomName = "")
        {
            // The general statistics are initialized here, before the level loads, because this
            // path skips the scenes that come before the level.
            Setup();
            new GameObject("Prefs").AddComponent<MainPrefsInitializer>().initializeGeneralStatistics();
            RoomConnectionHandler.TimeChallenge = timeChallenge;
            RoomConnectionHandler.RoomName = roomName;
            RoomConnectionHandler.Create = false;
            // This is set before the level loads because it decides between an offline room and an
            // online join when the level starts.
            PhotonNetwork.offlineMode = offline;
            Host.LoadFirstScene(Example.Scenes.Level);
            // Three seconds give the connection and the spawn time to finish before any test reads
            // Me.
            Run("wait 3");
        }

        /// <summary>
        /// Unity's overloaded == makes this compare equal to null once the player's object is
        /// destroyed. Tests use that to check whether a cat was removed or never made.
        /// </summary>
        static NetworkPlayer Me => NetworkPlayer.MyInstance;
        /// <summary>
        /// This fails on any logged line with either marker, so one stray exception or error fails
        /// the test.
        /// </summary>
        bool Clean => !Logged("Exception: ") && !Logged("Error: ");

        [Fact]
        public void MenuSinglePlayerJoinsAnOfflineRoomWithTheSelectedCatHandedToTheMovement()
        {
            Start();
            RoomConnectionHandler.TimeChallenge = false;
            // With no room name, the single player button makes a random join, which fails and
            // then creates the offline room checked below.
            RoomConnectionHandler.RoomName = "";
            PrefsKeys.setSelectedStuff(PrefsKeys.StuffType.Character, 1);
            Run("wait 3");
            // The log is cleared just before the click, so the join messages checked below can
            // only come from this click.
            Host.Log.Clear();
            Run("click SinglePlayerButton OnClick", "wait 3");

            Assert.True(GameObject.Find("OfflinePanel").activeSelf);
            Assert.True(Logged("Photon: random join failed") && Logged("Photon: created room offline room"));
            // The room property is stored as 0 or 1; it is 0 here because TimeChallenge was reset
            // above.
            Assert.Equal(0, PhotonNetwork.room.customProperties["isTimeChallenge"]);
            Assert.Single(Object.FindObjectsOfType<NetworkPlayer>());
            Assert.True(Me.photonView.isMine);
            Assert.Equal(PhotonNetwork.player.ID, Me.photonView.ownerId);
            // The player list is keyed by owner ID, so the local cat must be found under its own
            // owner's ID.
            Assert.Same(Me, Object.FindObjectOfType<NetworkPlayerList>().GetNetworkPlayerByID(Me.photonView.ownerId));
            Assert.Contains(Me.renderer.material, Object.FindObjectOfType<NetworkCatMaterialManager>().CatMaterials);
            // Index 1 is the character saved with setSelectedStuff above. Its stats must reach the
            // movement by reference, hence Assert.Same.
            CharacterData tom = MainCharacters.Instance.characters[1];
            var stats = Me.GetComponent<CharacterStats>();
            Assert.Same(tom.stats, stats.walkStats.data);
            Assert.Same(tom.boostStats, stats.boostStats.stats);
            Assert.Equal(1.3f, Me.transform.localScale.x);
            // The look-at height is scaled by the cat's size: 0.3 × 1.3 = 0.39.
            Assert.Equal(0.3f * 1.3f, stats.lookatHeight);
            Assert.Equal(GameObject.Find("DefaultSpawnPoint").transform.position.x, Me.transform.position.x);
            Assert.Same(Me.gameObject, Object.FindObjectOfType<MovementController>().playerObject);
            Assert.True(Clean);
        }

        [Fact]
        public void RestartGivesAFreshRoomOfTheSameModeWhileBackAndPauseLeaveForTheMenu()
        {
            StartLevel(offline: true, timeChallenge: true);
            NetworkPlayer first = Me;

            Run("click PauseButton OnClick", "click RestartButton OnClick", "wait 3");
            // Restart destroyed the first cat. This comparison relies on Unity's destroyed-object
            // equality, not on a null reference.
            Assert.True(first == null);
            Assert.Single(Object.FindObjectsOfType<NetworkPlayer>());
            // Counting lines, rather than using Logged, shows that the restart created a second
            // offline room and kept the time challenge at 1.
            Assert.Equal(2, Host.Log.Count(l => l.Contains("Photon: created room offline room")));
            Assert.Equal(1, PhotonNetwork.room.customProperties["isTimeChallenge"]);

            Run("click PauseButton OnClick", "click BackButton OnClick");
            Assert.Equal("Menu", Application.loadedLevelName);
            // One second of simulated time passing after Back shows the menu is not left paused by
            // the pause button pressed first.
            float time = Time.time;
            Run("wait 1");
            Assert.Equal(time + 1f, Time.time, 2);
            Assert.True(Logged("PlayerWaiting/PlayerLeft") && Logged("Total time played"));
            Assert.Null(PhotonNetwork.room);
            Assert.True(Clean);

            StartLevel(offline: true);
            // This is the application pause, not the in-game button. In offline play it goes to
            // the menu and leaves the room.
            Run("pause");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.Null(PhotonNetwork.room);
            Assert.True(Clean);
        }

        [Fact]
        public void InputChecksAndBackBeforeTheCatIsMadeDoNothing()
        {
            Start();
            // A single frame after the click runs before the cat exists, so the input and the
            // dog's checks below run with no player.
            Run("wait 3", "click SinglePlayerButton OnClick", "frames 1");
            var dog = GameObject.Find("Dog").GetComponent<NPC_AI>();
            // The dog's running-away checks are switched on while there is no cat; the test only
            // asks that nothing throws.
            dog.runningAwayCheckEnabled = dog.runningAwayEnabled = true;
            dog.changeState(NPC_AI.AiState.Idle);
            Run("axis VerticalMain 1", "key Jump", "key h", "wait 1");
            Assert.True(Me == null);
            Run("click BackButton OnClick");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.False(Logged("Exception: "));
        }

        [Fact]
        public void ADroppedOnlineGameGoesOnInAnOfflineRoomWithOneCat()
        {
            StartLevel(offline: false);
            Assert.False(PhotonNetwork.offlineMode);
            Assert.NotNull(Me);

            // A dropped connection must bring up the offline panel, a room named "offline room"
            // and one cat with a real skin rather than cat_default.
            PhotonNetwork.Disconnect();
            Run("wait 1");

            Assert.True(GameObject.Find("OfflinePanel").activeSelf);
            Assert.Equal("offline room", PhotonNetwork.room.name);
            Assert.Single(Object.FindObjectsOfType<NetworkPlayer>());
            Assert.Single(Object.FindObjectOfType<NetworkPlayerList>().GetNetworkPlayers());
            Assert.NotEqual("cat_default", Me.renderer.material.name);
            Assert.True(Clean);
        }

        [Fact]
        public void NoRoomShowsTheConnectionDialogWhichLeadsToTheMenu()
        {
            // The fail setting makes the level's connection attempt fail, so it shows the dialog
            // instead of spawning a cat.
            Settings["GAME_PHOTON"] = "fail";
            StartLevel(offline: false);
            Assert.True(Logged("Unable to connect to a room"));
            Assert.NotNull(GameObject.Find("ConnectionDialog"));
            Assert.True(Me == null);
            Run("click ConnectionDialogButton OnClick");
            Assert.Equal("Menu", Application.loadedLevelName);
            Assert.False(Logged("Exception: "));

            Settings.Remove("GAME_PHOTON");
            StartLevel(offline: false, roomName: "no such room");
            // The name is reset at once so that later tests start with a random join; joining a
            // room that doesn't exist fails even when connecting works.
            RoomConnectionHandler.RoomName = "";
            Assert.True(Logged("Failed to join a room.") && GameObject.Find("ConnectionDialog") != null);
        }
    }
}
