// Stand-in for the far side of a Photon room: a simulated second player that the host (example, tests) drives.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonHost
{
    static Room peerRoom;
    internal static readonly Dictionary<PhotonView, object[]> pending = new Dictionary<PhotonView, object[]>();

    public static PhotonPlayer Peer { get; private set; }
    public static readonly List<(int viewID, string method, object[] args)> SentToOthers = new List<(int, string, object[])>();

    public static PhotonPlayer PeerJoin(string name)
    {
        Room target = PhotonNetwork.room;
        string error = target == null || PhotonNetwork.offlineMode ? "the local player is not in an online room"
            : Peer != null ? "a peer is already in room " + peerRoom.name : target.full ? "the room is full" : null;
        if (error != null) { Debug.LogError("Photon: peer " + name + " can't join, " + error); return null; }
        Peer = new PhotonPlayer(target.nextActorId++, name);
        target.players.Add(Peer);
        peerRoom = target;
        Debug.Log("Photon: player " + Peer + " joined room " + target.name);
        PhotonNetwork.Send("OnPhotonPlayerConnected", Peer);
        return Peer;
    }

    public static GameObject PeerInstantiate(string prefabName, Vector3 pos, Quaternion rot)
    {
        if (Peer == null) { Debug.LogError("Photon: no peer to instantiate " + prefabName); return null; }
        return PhotonNetwork.Spawn(prefabName, pos, rot, Peer);
    }

    public static void PeerLeave()
    {
        if (Peer == null) return;
        peerRoom.players.Remove(Peer);
        if (peerRoom.players.Count == 0) PhotonNetwork.rooms.Remove(peerRoom);
        Debug.Log("Photon: player " + Peer + " left room " + peerRoom.name);
        if (peerRoom == PhotonNetwork.room) PhotonNetwork.Send("OnPhotonPlayerDisconnected", Peer);
        Peer = null;
        peerRoom = null;
    }

    public static void PeerRpc(GameObject target, string method, params object[] args)
    {
        PhotonView view = target != null ? target.GetComponent<PhotonView>() : null;
        if (view == null) { Debug.LogError("Photon: peer RPC " + method + " has no PhotonView to reach"); return; }
        view.Execute(method, args ?? new object[0], Peer);
    }

    public static void PeerSend(PhotonView view, params object[] values) => pending[view] = values ?? new object[0];

    internal static void HostReset()
    {
        Peer = null;
        peerRoom = null;
        pending.Clear();
        SentToOthers.Clear();
        PhotonNetwork.Reset();
    }
}
