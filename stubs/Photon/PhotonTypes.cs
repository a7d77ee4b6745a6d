// Stand-in for PUN's plain types (PhotonPlayer, Room, RoomOptions, enums) and ExitGames' Hashtable.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return key != null && TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }
public enum DisconnectCause
{
    SecurityExceptionOnConnect = 1022, ExceptionOnConnect = 1023, Exception = 1026, InternalReceiveException = 1039,
    TimeoutDisconnect = 1040, DisconnectByServer = 1041, DisconnectByServerUserLimit = 1042, DisconnectByServerLogic = 1043
}
public enum MatchmakingMode : byte { FillRoom = 0, SerialMatching = 1, RandomMatching = 2 }
public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby { }

public class PhotonPlayer
{
    internal int lastViewId;
    public int ID { get; internal set; }
    public string name { get; set; }

    internal PhotonPlayer(int id, string name) { ID = id; this.name = name; }
    public override string ToString() => "#" + ID + " '" + name + "'";
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby = new string[0];
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string[] lobbyProperties;
    internal int nextActorId = 1;

    public string name { get; internal set; }
    public int playerCount => players.Count;
    /// <summary>
    /// These setters change only local state and exist on any RoomInfo; PUN's RoomInfo exposes them
    /// read-only, and Room's setters also send the change to the server.
    /// </summary>
    public int maxPlayers { get; set; }
    public bool visible { get; set; }
    public bool open { get; set; }
    public Hashtable customProperties { get; } = new Hashtable();
    internal bool full => maxPlayers > 0 && playerCount >= maxPlayers;
}

public class Room : RoomInfo
{
    internal Room(string name, RoomOptions options)
    {
        this.name = name;
        maxPlayers = options.maxPlayers;
        visible = options.isVisible;
        open = options.isOpen;
        if (options.customRoomProperties != null)
            foreach (var pair in options.customRoomProperties) customProperties[pair.Key] = pair.Value;
        lobbyProperties = options.customRoomPropertiesForLobby ?? new string[0];
    }
    public override string ToString() => "'" + name + "' " + playerCount + "/" + maxPlayers;
}
