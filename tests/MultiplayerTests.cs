/*
 * Covers the multiplayer lobby and online rounds against a scripted Photon host. The host can add
 * a peer, send that peer's RPCs and record what our client sends to others.
 * RoomConnectionHandler's static fields carry the lobby's choice of quick play or a named, private
 * or time-challenge room into the level, which connects with it. Dispose resets those fields
 * because they outlive each test. Play goes from launch through the menu into the level with the
 * given clicks. Tests follow a room through countdown, round and summary, and check state
 * ownership, reconnects, the offline fallback and hits between cats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class MultiplayerTests : Harness, IDisposable
    {
        // The lobby's choice is static, as in the game: clear it for the next test.
        void IDisposable.Dispose()
        {
            RoomConnectionHandler.TimeChallenge = RoomConnectionHandler.Private = RoomConnectionHandler.Create = false;
            RoomConnectionHandler.RoomName = string.Empty;
            // The unqualified call reaches the harness's Dispose, not this explicit interface
            // implementation, which can't be called by its simple name.
            Dispose();
        }

        // From the launch through the menu and the lobby into the level with these clicks, and the room's answers.
        void Play(params string[] clicks)
        {
            Start();
            // One second on each screen before the clicks, then three seconds for the level to
            // connect and spawn.
            Run("wait 1", "click MultiplayerButton OnClick", "wait 1");
            Run(clicks);
            Run("wait 3");
        }
        /// <summary>
        /// These are looked up on every use, because scenes and players change within a test.
        /// </summary>
        static NetworkGameState State => Object.FindObjectOfType<NetworkGameStateMachine>().CurrentState;
        static NetworkPlayerList Players => Object.FindObjectOfType<NetworkPlayerList>();
        static string Skin(NetworkPlayer player) => player.GetComponent<NetworkCatMaterial>().renderer.material.name;

        [Fact]
        public void LobbyReportsEachClickAndHandsQuickPlayOrTheCustomRoomToTheLevel()
        {
            Start("Multiplayer");
            // Back from the custom panel closes it and reports both clicks.
            Run("click CustomGameButton OnClick", "type RoomNameInput abc", "click Private OnClick", "click BackButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/CustomGame/") && Logged("GoogleAnalytics event buttons/BackButtonCustomGame/"));
            Assert.Null(GameObject.Find("CustomGamePanel"));
            Run("click CustomGameButton OnClick", "click CreateGameButton OnClick");
            // The create event carries the room name and flags. The time challenge is reported and
            // set even though it wasn't clicked, so the panel starts with it on.
            Assert.True(Logged("GoogleAnalytics event buttons/CreateCustomGameFirst/abc/1") && Logged("/Private/1"));
            Assert.Equal(Example.Scenes.Level, Application.loadedLevelName);
            Assert.True(RoomConnectionHandler.Create && RoomConnectionHandler.Private && RoomConnectionHandler.TimeChallenge);
            Assert.Equal("abc", RoomConnectionHandler.RoomName);

            Start("Multiplayer");
            // Join passes the typed name with Create left off.
            Run("click CustomGameButton OnClick", "type RoomNameInput abc", "click JoinGameButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/JoinCustomGameFirst/abc/1"));
            Assert.False(RoomConnectionHandler.Create);
            Assert.Equal("abc", RoomConnectionHandler.RoomName);

            Start("Multiplayer");
            Run("click QuickPlayButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/QuickPlay/"));
            // Quick play is a random join in time-challenge mode with no name.
            Assert.True(RoomConnectionHandler.TimeChallenge && !RoomConnectionHandler.Create && !RoomConnectionHandler.Private);
            Assert.Equal("", RoomConnectionHandler.RoomName);
            Assert.Equal(Example.Scenes.Level, Application.loadedLevelName);

            Start("Multiplayer");
            Run("click BackButton OnClick");
            Assert.True(Logged("GoogleAnalytics event buttons/BackButtonMultiplayerScene/"));
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    
        [Fact]
        public void QuickPlayMakesATimeChallengeRoomWhereASecondCatGetsItsOwnSkinAndPlaysTimedRounds()
        {
            Play("click QuickPlayButton OnClick");
            Room room = PhotonNetwork.room;
            // Quick play made a public online room for six with isTimeChallenge set to 1.
            Assert.True(!PhotonNetwork.offlineMode && room.visible && room.maxPlayers == 6);
            Assert.Equal(1, room.customProperties["isTimeChallenge"]);
            NetworkPlayer me = NetworkPlayer.MyInstance;
            // A score of 30 is set so that its reset at the countdown can be seen.
            me.Score = 30;

            // A second client joins, and five frames let its cat spawn and the countdown start.
            Run("peer join Bob", "frames 5");
            NetworkPlayer bob = Players.GetNetworkPlayerByID(PhotonHost.Peer.ID);
            Assert.False(bob.photonView.isMine);
            Assert.Equal(2, Players.NumPlayers);
            // The peer's skin differs from ours and from the default, so each player gets its own
            // skin.
            Assert.True(Skin(bob) != Skin(me) && Skin(bob) != "cat_default");
            // When a player joins, our cat sends initialize to the others.
            Assert.Contains(PhotonHost.SentToOthers, s => s.viewID == me.photonView.viewID && s.method == "initialize");
            Assert.True(Logged("PhotonNetworking/PlayerWaiting/SomeoneJoined/"));
            Assert.Equal(NetworkGameState.Countdown, State);
            Assert.False(MoveState.Instance.CanWalk);
            Assert.Equal(0, me.Score);
            // Our cat is moved onto one of the spawn points for the countdown, compared on x and
            // z.
            Assert.Contains(Object.FindObjectOfType<NetworkSpawnController>().spawnPoints, p => p.position.x == me.transform.position.x && p.position.z == me.transform.position.z);

            // The countdown lasts about 3 seconds: still Countdown at 2.8, Round by 3.1.
            Run("wait 2.8");
            Assert.Equal(NetworkGameState.Countdown, State);
            Run("wait 0.3");
            Assert.Equal(NetworkGameState.Round, State);
            Assert.True(MoveState.Instance.CanWalk);
            // The round lasts about 90 seconds: still Round 92.8 seconds after the countdown
            // began, Summary by 93.1.
            Run("wait 89.7");
            Assert.Equal(NetworkGameState.Round, State);
            Run("wait 0.3");
            Assert.Equal(NetworkGameState.Summary, State);
            Assert.False(MoveState.Instance.CanWalk);
            // The round-end sound plays on the capped channel, and both time-challenge counters
            // reach 1.
            Assert.Equal("round_end", GameObject.Find("CappedSFX " + GAMESounds.CAPPED_ID).audio.clip.name);
            Assert.Equal(1, PrefsKeys.getTimeChallengesStarted());
            Assert.Equal(1, PrefsKeys.getTimeChallengesFinished());
            // The summary ends within 5.1 seconds and a new countdown starts.
            Run("wait 5.1");
            Assert.Equal(NetworkGameState.Countdown, State);

            // With one player left the state drops to Freerun and walking is allowed. The peer's
            // cat is destroyed, which Unity's == null sees.
            Run("peer leave");
            Assert.Equal(NetworkGameState.Freerun, State);
            Assert.Equal(1, Players.NumPlayers);
            Assert.True(bob == null && MoveState.Instance.CanWalk);
        }

        [Fact]
        public void RandomJoinSkipsPrivateRoomsAndOtherModesCustomRoomsGoByNameAndTheRoomsOwnerDrivesTheState()
        {
            Play("click CustomGameButton OnClick", "type RoomNameInput abc", "click Private OnClick", "click CreateGameButton OnClick");
            // The private room is not visible, so the quick play below, made while the peer stays
            // in it, lands elsewhere.
            Assert.True(PhotonNetwork.room.name == "abc" && !PhotonNetwork.room.visible);
            Run("peer join Bob", "click BackButton OnClick");
            Assert.Null(PhotonNetwork.room);
            Run("click MultiplayerButton OnClick", "click QuickPlayButton OnClick", "wait 3");
            Assert.NotEqual("abc", PhotonNetwork.room.name);

            Run("click BackButton OnClick", "click MultiplayerButton OnClick", "click CustomGameButton OnClick", "type RoomNameInput abc", "click JoinGameButton OnClick", "wait 3");
            // Joining by name reaches the private room where the peer waited, making two players.
            Assert.True(PhotonNetwork.room.name == "abc" && PhotonNetwork.room.playerCount == 2);
            // Bob came first, so his client owns the game state and ours follows what it sends.
            PhotonView stateView = Object.FindObjectOfType<NetworkGameStateMachine>().GetComponent<PhotonView>();
            Assert.False(stateView.isMine);
            // This plays the peer's client sending Summary; the last argument shows up as the
            // timer's elapsed time.
            PhotonHost.PeerSend(stateView, "Summary", 5f, true, 2f);
            Run("frames 5");
            Assert.Equal(NetworkGameState.Summary, State);
            Assert.Equal(2f, Object.FindObjectOfType<NetworkTimer>().ElapsedTime);
            Assert.False(MoveState.Instance.CanWalk);
            // With 2 of the summary's 5 seconds already elapsed, a client driving the state would
            // have left Summary 3 seconds later. It is still Summary at 4, so ours only follows.
            Run("wait 4");
            Assert.Equal(NetworkGameState.Summary, State);

            Run("click BackButton OnClick", "click MultiplayerButton OnClick", "click CustomGameButton OnClick", "type RoomNameInput abc", "click TimeChallenge OnClick", "click CreateGameButton OnClick", "wait 3");
            // Creating abc again while the peer keeps it open fails and shows the dialog.
            Assert.True(Logged("Connection dialog: unable to connect to a room."));
            Assert.True(GameObject.Find("ConnectionDialog").activeSelf);
            // After the peer leaves, the room free is created. The time challenge clicked off just
            // before stays off, giving isTimeChallenge 0.
            Run("peer leave", "click ConnectionDialogButton OnClick", "click MultiplayerButton OnClick", "click CustomGameButton OnClick", "type RoomNameInput free", "click CreateGameButton OnClick", "wait 3");
            Assert.Equal(0, PhotonNetwork.room.customProperties["isTimeChallenge"]);
            Run("peer join Bob", "click BackButton OnClick", "click MultiplayerButton OnClick", "click QuickPlayButton OnClick", "wait 3");
            // Quick play in time-challenge mode does not land in the free room, even with the peer
            // in it.
            Assert.NotEqual("free", PhotonNetwork.room.name);
            // With no name and the time challenge off (as last set), the custom panel's join is a random join in that mode.
            Run("click BackButton OnClick", "click MultiplayerButton OnClick", "click CustomGameButton OnClick", "click JoinGameButton OnClick", "wait 3");
            Assert.Equal(0, PhotonNetwork.room.customProperties["isTimeChallenge"]);
        }
    
        [Fact]
        public void LobbyRetriesTwoSecondsAfterAFailureOrAPauseWhileTheLevelShowsTheDialogAndPlaysOfflineAfterALoss()
        {
            Settings["GAME_PHOTON"] = "fail";
            Start();
            Run("wait 1", "click MultiplayerButton OnClick", "wait 1");
            // In the lobby a failure logs a retry in 2 seconds. The send rates are set to 15 both
            // ways.
            Assert.True(Logged("Reconnecting in: 2 seconds."));
            Assert.True(PhotonNetwork.sendRate == 15 && PhotonNetwork.sendRateOnSerialize == 15);
            // With connecting now allowed, the retry lands 1.9 to 2.1 seconds into the lobby:
            // disconnected at 0.9, connected by 1.1.
            Host.Settings["GAME_PHOTON"] = "online";
            Run("wait 0.9");
            Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
            Run("wait 0.2");
            Assert.Equal(ConnectionState.Connected, PhotonNetwork.connectionState);
            // An application pause disconnects within a frame, and on resume the same 2-second
            // wait applies before reconnecting.
            Run("pause", "frames 1");
            Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
            Run("resume", "wait 2.1");
            Assert.Equal(ConnectionState.Connected, PhotonNetwork.connectionState);

            Run("click QuickPlayButton OnClick", "wait 3");
            // Losing the connection inside the level falls back within four frames to offline
            // mode. The time challenge is kept and only our cat remains.
            PhotonNetwork.Disconnect();
            Run("frames 4");
            Assert.True(PhotonNetwork.offlineMode && GameObject.Find("OfflinePanel") != null);
            Assert.Equal(1, PhotonNetwork.room.customProperties["isTimeChallenge"]);
            Assert.Single(Object.FindObjectsOfType<NetworkPlayer>(), p => p == NetworkPlayer.MyInstance);

            Host.Settings["GAME_PHOTON"] = "fail";
            Run("click BackButton OnClick", "click MultiplayerButton OnClick", "click QuickPlayButton OnClick", "wait 1.9");
            // Unity's implicit bool is false for a missing object, so this checks that no dialog
            // exists yet.
            Assert.False(GameObject.Find("ConnectionDialog"));
            Run("wait 0.2");
            // In the level, a failed connection shows the dialog after about 2 seconds and leaves
            // no room.
            Assert.True(GameObject.Find("ConnectionDialog").activeSelf);
            Assert.Null(PhotonNetwork.room);
            Host.Log.Clear();
            Run("wait 3");
            // Unlike the lobby, the level does not retry: no reconnect lines in three seconds.
            Assert.False(Logged("Reconnecting in"));
        }
    
        [Fact]
        public void ThePeersHitPushesOurWalkingCatAtLeastAQuarterUpAndLocksItForThreeQuartersOfASecondWhileOurHitOnlyGoesOut()
        {
            Play("click QuickPlayButton OnClick");
            // 3.2 seconds gets past the countdown, so our cat is walking.
            Run("peer join Bob", "wait 3.2");
            NetworkPlayer me = NetworkPlayer.MyInstance, bob = Players.GetNetworkPlayerByID(PhotonHost.Peer.ID);
            float mass = me.rigidbody.mass;
            // This plays the peer's client calling applyForce on our cat with a push of 100 along
            // x.
            PhotonHost.PeerRpc(me.gameObject, "applyForce", new Vector3(100f, 0f, 0f));
            Run("frames 1");
            // After one frame, x velocity is 4/mass and y is 1/mass, a quarter of it, less one
            // 0.02-second step of gravity. With a mass of 2: x = 2, and y = 0.5 − 0.196 ≈ 0.304.
            Assert.Equal(4f / mass, me.rigidbody.velocity.x, 3);
            Assert.Equal(1f / mass + Physics.gravity.y * 0.02f, me.rigidbody.velocity.y, 3);
            // The hit locks walking and clears the move state.
            Assert.True(!MoveState.Instance.CanWalk && MoveState.Instance.currentMoveState == MoveState.moveState.None);
            Assert.Equal("get_hit", GameObject.Find("CappedSFX " + GAMESounds.CAPPED_ID).audio.clip.name);

            // A hit while not walking is dropped.
            PhotonHost.PeerRpc(me.gameObject, "applyForce", new Vector3(100f, 0f, 0f));
            Run("frames 1");
            Assert.Equal(4f / mass, me.rigidbody.velocity.x, 3);
            // Still locked 0.7 seconds on and walking again 0.06 seconds later, which matches a
            // three-quarter-second lock.
            Run("wait 0.7");
            Assert.False(MoveState.Instance.CanWalk);
            Run("wait 0.06");
            Assert.True(MoveState.Instance.CanWalk && MoveState.Instance.currentMoveState == MoveState.moveState.Walk);

            int score = me.Score;
            // Our attack on the peer only goes out as applyForce to the others. The peer's
            // rigidbody here stays still, and we gain 10 points.
            Object.FindObjectOfType<AttackController>().proceedAttackOnObject(bob.gameObject, Vector3.forward);
            Run("frames 2");
            Assert.Contains(PhotonHost.SentToOthers, s => s.viewID == bob.photonView.viewID && s.method == "applyForce");
            Assert.Equal(0f, bob.rigidbody.velocity.z);
            Assert.Equal(score + 10, me.Score);
        }
    
        [Fact]
        public void AnotherCatWalksAtItsSampledSpeedAndOurAnimationsGoOutToIt()
        {
            Play("click QuickPlayButton OnClick");
            // The peer's sampled movement drives its walk animation on our side.
            Run("peer join Bob", "wait 3.2", "peer move 2 3 1");
            NetworkPlayer me = NetworkPlayer.MyInstance, bob = Players.GetNetworkPlayerByID(PhotonHost.Peer.ID);
            Assert.True(bob.animation.IsPlaying("A_walk"));
            Assert.Equal(1.5f, bob.animation["A_walk"].speed, 3); // 3 m in 1 s over the walk clip's base speed of 2
            Run("wait 0.5");
            // Half a second with no new samples returns the peer's cat to idle.
            Assert.True(bob.animation.IsPlaying("A_idle"));

            // Our jump sends both the movement animation change and the jump animation to the
            // others.
            Run("key Jump");
            Assert.Contains(PhotonHost.SentToOthers, s => s.viewID == me.photonView.viewID && s.method == "changeAnimationToMovement");
            Assert.Contains(PhotonHost.SentToOthers, s => s.viewID == me.photonView.viewID && s.method == "playJumpAnimation");
        }
    }
}
