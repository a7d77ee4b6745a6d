// Stand-in for PUN's PhotonNetwork: connection, rooms and instantiation served by an in-process room service.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    const int MaxViewIds = 1000;
    internal static readonly List<Room> rooms = new List<Room>();
    static readonly List<GameObject> instantiated = new List<GameObject>();
    static readonly System.Random random = new System.Random();
    static bool offline;
    static ConnectionState state;
    static Room current;
    static PhotonPlayer local;
    static int generation, serialMatch;
    static float lastSerialize;

    public static int sendRate { get; set; }
    public static int sendRateOnSerialize { get; set; }

    static PhotonNetwork() { Reset(); }

    internal static void Reset()
    {
        rooms.Clear(); instantiated.Clear();
        offline = false; state = ConnectionState.Disconnected; current = null;
        local = new PhotonPlayer(-1, "");
        generation++; serialMatch = 0; lastSerialize = 0f;
        sendRate = 20; sendRateOnSerialize = 10;
        Host.FrameStarted -= Frame;
        Host.FrameStarted += Frame;
    }

    public static bool offlineMode
    {
        get => offline;
        set
        {
            if (value == offline) return;
            if (value && state != ConnectionState.Disconnected) { Debug.LogError("Photon: can't start offline mode while connected"); return; }
            offline = value;
            current = null;
            local.ID = -1;
            Debug.Log("Photon: offline mode " + (value ? "on" : "off"));
            if (value) Send("OnConnectedToMaster");
        }
    }

    public static bool connected => offline || state == ConnectionState.Connected;
    // Ready for the server's matchmaking: offline mode has no server, so the level's offline branch (RoomConnectionHandler) takes it.
    public static bool connectedAndReady => !offline && state == ConnectionState.Connected;
    public static ConnectionState connectionState => offline ? ConnectionState.Connected : state;
    public static string playerName { get => local.name; set => local.name = value; }
    public static PhotonPlayer player => local;
    public static Room room => current;
    public static PhotonPlayer masterClient => offline ? local : current?.players.OrderBy(p => p.ID).FirstOrDefault();
    public static bool isMasterClient => offline || (current != null && masterClient == local);

    internal static PhotonPlayer FindPlayer(int id) => current?.players.FirstOrDefault(p => p.ID == id) ?? (local.ID == id ? local : null);

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline || state != ConnectionState.Disconnected)
        {
            Debug.LogWarning("Photon: ConnectUsingSettings ignored, " + (offline ? "offline mode is on" : "state is " + state));
            return false;
        }
        state = ConnectionState.Connecting;
        Debug.Log("Photon: connecting, version " + gameVersion);
        Later(() =>
        {
            if (Host.Setting("GAME_PHOTON", "online") == "fail")
            {
                state = ConnectionState.Disconnected;
                Debug.Log("Photon: failed to connect (" + DisconnectCause.ExceptionOnConnect + ")");
                Host.BroadcastAll("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                return;
            }
            state = ConnectionState.Connected;
            Debug.Log("Photon: connected");
            Host.BroadcastAll("OnConnectedToPhoton");
            Send("OnJoinedLobby");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!offline && state == ConnectionState.Disconnected) return;
        generation++;
        bool inRoom = current != null;
        if (inRoom) ExitRoom();
        offline = false;
        state = ConnectionState.Disconnected;
        Debug.Log("Photon: disconnected");
        if (inRoom) Send("OnLeftRoom");
        Send("OnDisconnectedFromPhoton");
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!Ready("CreateRoom")) return false;
        roomOptions = roomOptions ?? new RoomOptions();
        if (offline) { EnterRoom(new Room(roomName ?? "offline room", roomOptions), true); return true; }
        roomName = roomName ?? Guid.NewGuid().ToString();
        if (FindRoom(roomName) != null)
        {
            Debug.Log("Photon: create room " + roomName + " failed, the name is taken");
            Fail("OnPhotonCreateRoomFailed", 32766, "A game with the specified id already exists.");
            return true;
        }
        var created = new Room(roomName, roomOptions);
        rooms.Add(created);
        EnterRoom(created, true);
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!Ready("JoinRoom")) return false;
        if (offline) { EnterRoom(new Room(roomName, new RoomOptions()), false); return true; }
        Room found = FindRoom(roomName);
        string error = found == null ? "does not exist" : !found.open ? "is closed" : found.full ? "is full" : null;
        if (error != null)
        {
            Debug.Log("Photon: join room " + roomName + " failed, the room " + error);
            Fail("OnPhotonJoinRoomFailed", (short)(found == null ? 32758 : !found.open ? 32764 : 32765), "Game " + error);
            return true;
        }
        EnterRoom(found, false);
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType,
        TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        if (!Ready("JoinRandomRoom")) return false;
        // Offline, this always fails with OnPhotonRandomJoinFailed, and the lobby, SQL filter and
        // expected users play no part in matching; PUN's offline mode enters a local room named
        // offline room instead.
        var matches = offline ? new List<Room>() : rooms.Where(r => r.visible && r.open && !r.full
            && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers)
            && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e =>
                r.lobbyProperties.Contains(e.Key as string) && Equals(r.customProperties[e.Key], e.Value)))).ToList();
        if (matches.Count == 0)
        {
            Debug.Log("Photon: random join failed");
            Fail("OnPhotonRandomJoinFailed", 32760, "No match found");
            return true;
        }
        int index = matchingType == MatchmakingMode.FillRoom ? 0
            : matchingType == MatchmakingMode.SerialMatching ? serialMatch++ % matches.Count : random.Next(matches.Count);
        EnterRoom(matches[index], false);
        return true;
    }

    public static bool LeaveRoom()
    {
        if (current == null) { Debug.LogError("Photon: LeaveRoom called outside a room"); return false; }
        ExitRoom();
        Send("OnLeftRoom");
        if (!offline) Send("OnJoinedLobby");
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (current == null) { Debug.LogError("Photon: can't instantiate " + prefabName + " outside a room"); return null; }
        // The group argument is ignored, and no OnPhotonInstantiate reaches the new object's
        // scripts; PUN sets the views' interest group from it and calls OnPhotonInstantiate after
        // creating the object.
        return Spawn(prefabName, position, rotation, local);
    }

    public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
    {
        foreach (var view in Object.FindObjectsOfType<PhotonView>())
            if (view.ownerId == targetPlayer.ID) Object.Destroy(view.gameObject);
    }

    // The prefab's view gets the new id and owner while it is cloned, so the clone's Awake already sees them.
    internal static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
    {
        var prefab = Resources.Load(prefabName) as GameObject;
        PhotonView view = prefab != null ? prefab.GetComponent<PhotonView>() : null;
        if (view == null) { Debug.LogError("Photon: prefab " + prefabName + " is missing or has no PhotonView"); return null; }
        int viewID = view.viewID, ownerId = view.ownerId;
        view.viewID = owner.ID * MaxViewIds + ++owner.lastViewId;
        view.ownerId = owner.ID;
        try { var go = (GameObject)Object.Instantiate(prefab, position, rotation); instantiated.Add(go); return go; }
        finally { view.viewID = viewID; view.ownerId = ownerId; }
    }

    static bool Ready(string operation)
    {
        if (connected && current == null) return true;
        Debug.LogError("Photon: " + operation + " failed, " + (current != null ? "already in room " + current.name : "not connected"));
        return false;
    }

    static Room FindRoom(string name) => rooms.FirstOrDefault(r => r.name == name);

    static void EnterRoom(Room target, bool created)
    {
        local.ID = target.nextActorId++;
        target.players.Add(local);
        current = target;
        if (created) Debug.Log("Photon: created room " + target.name);
        Debug.Log("Photon: joined room " + target.name + " as player " + local.ID + " (" + target.playerCount + " players)");
        if (created) Send("OnCreatedRoom");
        Send("OnJoinedRoom");
    }

    static void ExitRoom()
    {
        Debug.Log("Photon: left room " + current.name);
        current.players.Remove(local);
        if (current.players.Count == 0) rooms.Remove(current);
        current = null;
        local.ID = -1;
        // As PUN cleans up on leaving: what was instantiated in the room goes, scene objects stay.
        foreach (var go in instantiated) if (go != null) Object.Destroy(go);
        instantiated.Clear();
    }

    // Results reach the scripts on the next frame, as a server's answer would; a disconnect drops what is still pending.
    internal static void Later(Action action)
    {
        int gen = generation;
        Host.NextFrame(() => { if (gen == generation) action(); });
    }
    /// <summary>
    /// Offline results also arrive a frame late here, whereas PUN's offline mode runs its callbacks
    /// at once.
    /// </summary>
    internal static void Send(string callback, params object[] args) => Later(() => Host.BroadcastAll(callback, args));
    static void Fail(string callback, short code, string message) => Send(callback, (object)new object[] { code, message });

    static void Frame()
    {
        if (Time.time - lastSerialize < 1f / Math.Max(1, sendRateOnSerialize)) return;
        lastSerialize = Time.time;
        try { Serialize(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static void Serialize()
    {
        PhotonView[] views = Object.FindObjectsOfType<PhotonView>();
        if (current != null && !offline)
            foreach (var view in views.Where(v => v.isMine && v.ObservedComponents.Count > 0))
            {
                var written = new PhotonStream(true, null);
                view.Serialize(written, local);
                foreach (var copy in views.Where(c => c != view && c.viewID != 0 && c.viewID == view.viewID && !c.isMine))
                    copy.Serialize(new PhotonStream(false, written.data), local);
            }
        var sent = PhotonHost.pending.ToList();
        PhotonHost.pending.Clear();
        foreach (var pair in sent)
            if (pair.Key != null && !pair.Key.isMine) pair.Key.Serialize(new PhotonStream(false, pair.Value), pair.Key.owner ?? PhotonHost.Peer);
    }
}
