using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    // The Multiplayer lobby (`click QuickPlayButton OnClick`, `click CustomGameButton OnClick`, `type RoomNameInput abc`,
    // `click TimeChallenge OnClick`, `click Private OnClick`, `click CreateGameButton OnClick`, `click JoinGameButton
    // OnClick`, `click BackButton OnClick`), the level's game-state object for rounds, and the simulated second player
    // in our room: `peer join <name>`, `peer move <x> <z> [seconds]`, `peer hit [force]`, `peer leave`.
    public static partial class Scenes
    {
        static partial void RegisterMultiplayer()
        {
            Host.RegisterScene("Multiplayer", BuildMultiplayer);
            Program.Commands["type"] = a => { var input = GameObject.Find(a[1])?.GetComponent<UIInput>(); if (input == null) System.Console.WriteLine("no input " + a[1]); else input.value = string.Join(" ", a.Skip(2)); };
            Program.Commands["peer"] = Peer;
            Program.StatusParts.Add(MultiplayerStatus);
        }

        static void BuildMultiplayer()
        {
            var network = new GameObject("Network");
            network.AddComponent<NetworkConnector>();

            var panel = new GameObject("MultiplayerPanel");
            var controller = panel.AddComponent<MultiplayerPanelController>();
            var analytics = panel.AddComponent<MultiplayerSceneAnalytics>();
            Button("QuickPlayButton", panel, "quickPlayClicked", "QuickPlay");
            Button("CustomGameButton", panel, "customMatchClicked", "ShowCustomGame");
            Button("BackButton", panel, "backClicked", "Back");

            var custom = new GameObject("CustomGamePanel");
            custom.transform.parent = panel.transform;
            var input = new GameObject("RoomNameInput");
            input.transform.parent = custom.transform;
            Checkbox("TimeChallenge", "MULTIPLAYER_TIME_CHALLENGE");
            Checkbox("Private", "MULTIPLAYER_PRIVATE");
            foreach (var name in new[] { "TimeChallenge", "Private" }) GameObject.Find(name).transform.parent = custom.transform;
            Button("CreateGameButton", panel, "createGameClicked", "CreateGame").transform.parent = custom.transform;
            Button("JoinGameButton", panel, "joinGameClicked", "JoinGame").transform.parent = custom.transform;

            controller.customGamePanel = custom;
            controller.roomName = analytics.roomName = input.AddComponent<UIInput>();
            controller.timeChallenge = analytics.timeChallenge = GameObject.Find("TimeChallenge").GetComponent<Checkbox>();
            controller.privateMode = analytics.privateMode = GameObject.Find("Private").GetComponent<Checkbox>();
            controller.privateMode.DefaultValue = false;
            analytics.multiPanel = controller;
            custom.SetActive(false);
        }

        // The game-state object under the player list (it hears OnPlayerRegistered): rounds in time-challenge rooms, their
        // timer and the players' lock, and the room's analytics, which count the rounds from its state changes; the round-end
        // and get-hit sounds.
        static partial void LevelMultiplayer()
        {
            var state = new GameObject("GameState");
            state.transform.parent = GameObject.Find("NetworkPlayers").transform;
            state.AddComponent<PhotonView>().viewID = 2;
            state.AddComponent<NetworkGameStateMachine>();
            state.AddComponent<NetworkTimer>();
            state.AddComponent<NetworkGameStateController>();
            state.AddComponent<NetworkGameStateHandler>();
            state.AddComponent<PlayerLock>();
            state.AddComponent<RoomAnalytics>();
            var points = PointController.GetInstance();
            points.roundEndSound.clips = new List<AudioClip> { AudioClip.Create("round_end", 1f) };
            points.catHitSoundGetHit.clips = new List<AudioClip> { AudioClip.Create("get_hit", 0.3f) };
        }

        // The second player's own client: it joins our room and makes its cat, asks the skin manager for a skin and
        // sends back the one it is given, and switches its walk to follow the speed; its cat moves (position updates), hits
        // our cat from where it stands, or leaves.
        static void Peer(string[] a)
        {
            if (a[1] == "join")
            {
                if (PhotonHost.PeerJoin(a[2]) == null) return;
                Host.Step();
                GameObject cat = PhotonHost.PeerInstantiate(PlayerPrefabName, new Vector3(2f, 0.5f, 0f), Quaternion.identity);
                if (cat == null) return;
                PhotonView view = cat.GetComponent<PhotonView>();
                PhotonHost.PeerRpc(GameObject.Find("NetworkPlayers"), "requestMaterial", PhotonHost.Peer.ID);
                var given = PhotonHost.SentToOthers.LastOrDefault(s => s.viewID == view.viewID && s.method == "setMaterial");
                if (given.method != null) PhotonHost.PeerSend(view, given.args[0]);
                PhotonHost.PeerRpc(cat, "changeAnimationToMovement", new WalkingPlayerStatsSerial().RUN_SPEED);
                Host.Step(3); // its skin arrives with the next serialization
            }
            else if (a[1] == "move")
            {
                NetworkPlayer peerCat = PeerCat();
                if (peerCat == null) { System.Console.WriteLine("no peer cat"); return; }
                // Its position updates arrive each frame, a steady walk to x z over the given seconds.
                Vector3 from = peerCat.transform.position, to = new Vector3(Program.F(a[2]), from.y, Program.F(a[3]));
                int frames = Mathf.Max(1, Mathf.RoundToInt((a.Length > 4 ? Program.F(a[4]) : 1f) / Host.FrameStep));
                for (int i = 1; i < frames; i++) { peerCat.transform.position = Vector3.Lerp(from, to, (float)i / frames); Host.Step(); }
                peerCat.transform.position = to;
            }
            else if (a[1] == "hit")
            {
                NetworkPlayer peerCat = PeerCat();
                if (peerCat == null || NetworkPlayer.MyInstance == null) { System.Console.WriteLine("no peer cat or own cat to hit"); return; }
                Vector3 direction = NetworkPlayer.MyInstance.transform.position - peerCat.transform.position;
                direction.y = 0f;
                PhotonHost.PeerRpc(NetworkPlayer.MyInstance.gameObject, "applyForce", direction.normalized * (a.Length > 2 ? Program.F(a[2]) : 100f));
            }
            else if (a[1] == "leave") PhotonHost.PeerLeave();
            else { System.Console.WriteLine("peer join <name> | peer move <x> <z> [seconds] | peer hit [force] | peer leave"); return; }
            Host.Step();
        }

        // The clip a remote cat shows and its speed.
        static string Playing(GameObject cat)
        {
            var clips = cat.GetComponent<WalkAnimations>();
            string name = new[] { clips.walk, clips.run, clips.jump, clips.idle }.FirstOrDefault(n => cat.animation.IsPlaying(n));
            return name == null ? "-" : name + string.Format(CultureInfo.InvariantCulture, "@{0:0.00}", cat.animation[name].speed);
        }

        static NetworkPlayer PeerCat() =>
            PhotonHost.Peer == null ? null : Object.FindObjectsOfType<NetworkPlayer>().FirstOrDefault(p => p.photonView.ownerId == PhotonHost.Peer.ID);

        static string MultiplayerStatus()
        {
            if (Application.loadedLevelName == "Multiplayer")
                return "photon=" + PhotonNetwork.connectionState + " custom=" + Object.FindObjectOfType<MultiplayerPanelController>().isCustomGameActive;
            var list = Object.FindObjectOfType<NetworkPlayerList>();
            if (list == null || PhotonNetwork.room == null) return "";
            string text = "players=" + string.Join(",", list.GetNetworkPlayers().Select(p => (p.photonView.owner?.name ?? "?") + ":" + p.GetComponent<NetworkCatMaterial>().renderer.material.name
                + (p.photonView.isMine ? "" : ":" + Playing(p.gameObject))));
            var machine = Object.FindObjectOfType<NetworkGameStateMachine>();
            var timer = Object.FindObjectOfType<NetworkTimer>();
            if (machine != null) text += " state=" + machine.CurrentState + (MoveState.Instance.CanWalk ? "" : " locked");
            if (timer != null) text += string.Format(CultureInfo.InvariantCulture, " timer={0:0.0}/{1:0}", timer.ElapsedTime, timer.Duration);
            return text;
        }
    }
}
