// Stand-in for PUN's PhotonView, Photon.MonoBehaviour/PunBehaviour, PhotonStream and PhotonMessageInfo.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        PhotonView cachedView;
        public PhotonView photonView { get { if (cachedView == null) cachedView = GetComponent<PhotonView>(); return cachedView; } }
    }

    /// <summary>
    /// PUN's PunBehaviour declares more callbacks, such as OnConnectedToMaster and OnLeftRoom, and
    /// overriding those fails to compile against this stub.
    /// </summary>
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
    }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public PhotonMessageInfo(PhotonPlayer sender, double timestamp) { this.sender = sender; this.timestamp = timestamp; }
}

public class PhotonStream
{
    internal readonly Queue<object> data;
    public bool isWriting { get; }

    internal PhotonStream(bool write, IEnumerable<object> values)
    {
        isWriting = write;
        data = new Queue<object>(values ?? new object[0]);
    }
    public void SendNext(object obj) { if (isWriting) data.Enqueue(obj); else Debug.LogError("Photon: SendNext on a reading stream"); }
    public object ReceiveNext()
    {
        if (isWriting) { Debug.LogError("Photon: ReceiveNext on a writing stream"); return null; }
        return data.Dequeue();
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public int viewID;
    public int ownerId;
    public List<Component> ObservedComponents = new List<Component>();

    // A scene view (owner 0) belongs to the master client; offline every view is ours.
    public bool isMine => PhotonNetwork.offlineMode || (ownerId != 0 && ownerId == PhotonNetwork.player.ID)
        || (ownerId == 0 && PhotonNetwork.isMasterClient);
    /// <summary>
    /// PUN's isMine also gives the master client views whose owner has left the room; isMine above
    /// does so only for owner 0.
    /// </summary>
    public PhotonPlayer owner => ownerId == 0 ? PhotonNetwork.masterClient : PhotonNetwork.FindPlayer(ownerId);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        // Buffered targets keep nothing for later joiners, and ViaServer targets run here at once,
        // unlike PUN, whose server buffers the former and echoes the latter back.
        bool all = target == PhotonTargets.All || target == PhotonTargets.AllBuffered
            || target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer;
        bool here = all || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        if (!PhotonNetwork.offlineMode && !(target == PhotonTargets.MasterClient && here))
        {
            PhotonHost.SentToOthers.Add((viewID, methodName, parameters));
            PhotonPlayer sender = PhotonNetwork.player;
            foreach (var copy in FindObjectsOfType<PhotonView>().Where(c => c != this && c.viewID != 0 && c.viewID == viewID && !c.isMine))
                PhotonNetwork.Later(() => { if (copy != null) copy.Execute(methodName, parameters, sender); });
        }
        if (here) Execute(methodName, parameters, PhotonNetwork.player);
    }

    // Runs the [PunRPC] method of that name and arguments on every script of this object, as a received RPC does.
    internal void Execute(string methodName, object[] args, PhotonPlayer sender)
    {
        bool found = false;
        foreach (var script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo method = null;
            for (Type t = script.GetType(); method == null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(Flags).FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), false) && Fits(m, args));
            if (method == null) continue;
            found = true;
            object[] call = method.GetParameters().Length == args.Length ? args
                : args.Concat(new object[] { new PhotonMessageInfo(sender, Time.time) }).ToArray();
            try { method.Invoke(script, call); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
        if (!found) Debug.LogError("Photon: PhotonView " + viewID + " has no [PunRPC] method " + methodName + " taking " + args.Length + " argument(s)");
    }

    static bool Fits(MethodInfo method, object[] args)
    {
        var ps = method.GetParameters();
        int n = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) ? ps.Length - 1 : ps.Length;
        if (n != args.Length) return false;
        for (int i = 0; i < n; i++)
            if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
        return true;
    }

    // Calls OnPhotonSerializeView on every observed script with one shared stream, in list order.
    internal void Serialize(PhotonStream stream, PhotonPlayer sender)
    {
        var info = new PhotonMessageInfo(sender, Time.time);
        foreach (var observed in ObservedComponents.ToList())
        {
            if (observed == null) continue;
            MethodInfo method = null;
            for (Type t = observed.GetType(); method == null && t != null && t != typeof(Component); t = t.BaseType)
                method = t.GetMethods(Flags).FirstOrDefault(m => m.Name == "OnPhotonSerializeView" && m.GetParameters().Length == 2);
            try { method?.Invoke(observed, new object[] { stream, info }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
