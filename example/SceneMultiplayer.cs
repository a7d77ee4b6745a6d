using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
    // The Multiplayer lobby (`click QuickPlayButton OnClick`, `click CustomGameButton OnClick`, `type RoomNameInput abc`,
    // `click TimeChallenge OnClick`, `click Private OnClick`, `click CreateGameButton OnClick`, `click JoinGameButton
    // OnClick`, `click BackButton OnClick`), the level's game-state object for rounds, and the simulated second player
    // in our room: `peer join <name>`, `peer hit [force]`, `peer leave`.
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
        // timer, the players' lock and reset, and the room's analytics, which count the rounds from its state changes.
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
            state.AddComponent<NetworkReset>();
            state.AddComponent<RoomAnalytics>();
        }

        // The second player's own client: it joins our room and makes its cat, asks the skin manager for a skin and
        // sends back the one it is given; it hits our cat from where its cat stands, or leaves.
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
            }
            else if (a[1] == "hit")
            {
                NetworkPlayer peerCat = PhotonHost.Peer == null ? null : Object.FindObjectsOfType<NetworkPlayer>().FirstOrDefault(p => p.photonView.ownerId == PhotonHost.Peer.ID);
                if (peerCat == null || NetworkPlayer.MyInstance == null) { System.Console.WriteLine("no peer cat or own cat to hit"); return; }
                Vector3 direction = NetworkPlayer.MyInstance.transform.position - peerCat.transform.position;
                direction.y = 0f;
                PhotonHost.PeerRpc(NetworkPlayer.MyInstance.gameObject, "applyForce", direction.normalized * (a.Length > 2 ? Program.F(a[2]) : 100f));
            }
            else if (a[1] == "leave") PhotonHost.PeerLeave();
            else { System.Console.WriteLine("peer join <name> | peer hit [force] | peer leave"); return; }
            Host.Step();
        }

        static string MultiplayerStatus()
        {
            if (Application.loadedLevelName == "Multiplayer")
                return "photon=" + PhotonNetwork.connectionState + " custom=" + Object.FindObjectOfType<MultiplayerPanelController>().isCustomGameActive;
            var list = Object.FindObjectOfType<NetworkPlayerList>();
            if (list == null || PhotonNetwork.room == null) return "";
            string text = "players=" + string.Join(",", list.GetNetworkPlayers().Select(p => (p.photonView.owner?.name ?? "?") + ":" + p.GetComponent<NetworkCatMaterial>().renderer.material.name));
            var machine = Object.FindObjectOfType<NetworkGameStateMachine>();
            var timer = Object.FindObjectOfType<NetworkTimer>();
            if (machine != null) text += " state=" + machine.CurrentState;
            if (timer != null) text += string.Format(CultureInfo.InvariantCulture, " timer={0:0.0}/{1:0}", timer.ElapsedTime, timer.Duration);
            return text;
        }
    }
}
