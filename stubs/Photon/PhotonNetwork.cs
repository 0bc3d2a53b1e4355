// Stand-in for Photon PUN: PhotonNetwork over an in-process server with the local player, and the host-side PhotonHost. Not Photon's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
    // Server state: the rooms, the players and the objects instantiated over the network.
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly List<KeyValuePair<PhotonPlayer, GameObject>> instantiated = new List<KeyValuePair<PhotonPlayer, GameObject>>();
    internal static int lastActorId;
    internal static int lastViewId;
    private static PhotonPlayer localPlayer;

    public static bool connected { get; private set; }
    public static Room room { get; private set; }
    public static string gameVersion { get; private set; }

    public static bool inRoom
    {
        get { return room != null; }
    }

    public static PhotonPlayer player
    {
        get
        {
            if (localPlayer == null)
                localPlayer = new PhotonPlayer(++lastActorId, true, string.Empty);
            return localPlayer;
        }
    }

    public static PhotonPlayer[] playerList
    {
        get { return room != null ? room.players.ToArray() : new[] { player }; }
    }

    // The first player still in the room is its master; out of a room the local client acts alone.
    public static bool isMasterClient
    {
        get { return room == null || room.players.Count == 0 || room.players[0] == player; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected)
            return false;
        PhotonNetwork.gameVersion = gameVersion;
        connected = true;
        Send("OnConnectedToMaster");
        return true;
    }

    public static void Disconnect()
    {
        if (!connected)
            return;
        if (room != null)
            LeaveRoomNow();
        connected = false;
        Send("OnDisconnectedFromPhoton");
    }

    // Joins an open room that is not full and holds every expected property; 0 max players matches any.
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, ExitGames.Client.Photon.MatchmakingMode matchingType = ExitGames.Client.Photon.MatchmakingMode.FillRoom, TypedLobby typedLobby = null, string sqlLobbyFilter = null)
    {
        if (!CanOperate("JoinRandomRoom"))
            return false;
        Room found = rooms.Find(r => r.open && !r.Full && (expectedMaxPlayers == 0 || r.maxPlayers == expectedMaxPlayers) && Matches(r, expectedCustomRoomProperties));
        if (found == null)
        {
            Send("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" });
            return true;
        }
        Enter(found);
        return true;
    }

    // A null name gets a unique one from the server; a name in use fails.
    public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
    {
        if (!CanOperate("CreateRoom"))
            return false;
        if (roomName == null)
            roomName = Guid.NewGuid().ToString();
        if (rooms.Exists(r => r.name == roomName))
        {
            Send("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
            return true;
        }
        Room created = new Room(roomName, roomOptions != null ? roomOptions.customRoomProperties : null, roomOptions != null ? roomOptions.maxPlayers : 0);
        rooms.Add(created);
        Send("OnCreatedRoom");
        Enter(created);
        return true;
    }

    // Leaves the room and goes back to the master server, as PUN does.
    public static bool LeaveRoom()
    {
        if (room == null)
            return false;
        LeaveRoomNow();
        Send("OnConnectedToMaster");
        return true;
    }

    // Loads the prefab from Resources and spawns it owned by the local player.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
    {
        if (room == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects when connected to a room.");
            return null;
        }
        return Spawn(player, prefabName, position, rotation);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate() failed to load \"" + prefabName + "\". Make sure it's in a \"Resources\" folder.");
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
        foreach (PhotonView view in views)
        {
            view.owner = owner;
            view.viewID = owner.ID * 1000 + (++lastViewId);
        }
        instantiated.Add(new KeyValuePair<PhotonPlayer, GameObject>(owner, go));
        PhotonMessageInfo info = new PhotonMessageInfo(owner, views.Length > 0 ? views[0] : null);
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            Call(mb, "OnPhotonInstantiate", new object[] { info });
        return go;
    }

    static bool CanOperate(string operation)
    {
        if (connected && room == null)
            return true;
        Debug.LogError(operation + " failed: the client is not connected to the master server.");
        return false;
    }

    static bool Matches(Room r, Hashtable expected)
    {
        if (expected == null)
            return true;
        foreach (var e in expected)
        {
            if (!r.customProperties.ContainsKey(e.Key) || !Equals(r.customProperties[e.Key], e.Value))
                return false;
        }
        return true;
    }

    static void Enter(Room r)
    {
        r.players.Add(player);
        room = r;
        Send("OnJoinedRoom");
    }

    // Leaving destroys the objects instantiated in the room.
    static void LeaveRoomNow()
    {
        Leave(room, player, e => true);
        room = null;
        Send("OnLeftRoom");
    }

    // The player leaves the room, which closes when empty; the matching network objects are destroyed.
    internal static void Leave(Room r, PhotonPlayer p, Predicate<KeyValuePair<PhotonPlayer, GameObject>> destroyed)
    {
        r.players.Remove(p);
        if (r.players.Count == 0)
            rooms.Remove(r);
        foreach (var e in instantiated.FindAll(destroyed))
        {
            if (e.Value != null)
                UnityEngine.Object.Destroy(e.Value);
        }
        instantiated.RemoveAll(destroyed);
    }

    internal static void Reset()
    {
        rooms.Clear();
        instantiated.Clear();
        lastActorId = 0;
        lastViewId = 0;
        localPlayer = null;
        room = null;
        connected = false;
        gameVersion = null;
    }

    // Queues a callback for every script, delivered on the next frame.
    internal static void Send(string method, params object[] args)
    {
        StubsRunner.Later(() =>
        {
            foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (mb != null)
                    Call(mb, method, args);
            }
        });
    }

    // Calls the named method (any access) if the script has one taking these arguments or none.
    internal static void Call(MonoBehaviour target, string method, object[] args)
    {
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != method || m.IsGenericMethodDefinition)
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                int n = ps.Length;
                if (n != 0 && (n != args.Length || Array.Exists(ps, p => args[p.Position] != null && !p.ParameterType.IsInstanceOfType(args[p.Position]))))
                    continue;
                try
                {
                    m.Invoke(target, n == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException.ToString());
                }
                return;
            }
        }
    }
}

// Host side of the in-process server, for the example and tests; nothing in src/ calls it.
public static class PhotonHost
{
    // Back to disconnected with no rooms, no players and nothing queued.
    public static void Reset()
    {
        PhotonNetwork.Reset();
        StubsRunner.Clear();
    }

    // A room that another client created, open for a random join.
    public static Room AddRoom(string name, Hashtable props, int maxPlayers)
    {
        Room r = new Room(name, props, maxPlayers);
        PhotonNetwork.rooms.Add(r);
        return r;
    }

    // Another player joins the given room (default: the local player's); the room hears of it a frame later.
    public static PhotonPlayer AddPlayer(string nickname, Hashtable props, Room room = null)
    {
        room = room ?? PhotonNetwork.room;
        if (room == null)
            throw new InvalidOperationException("No room to add the player to.");
        PhotonPlayer p = new PhotonPlayer(++PhotonNetwork.lastActorId, false, nickname);
        if (props != null)
            p.customProperties.Merge(props);
        room.players.Add(p);
        if (room == PhotonNetwork.room)
            PhotonNetwork.Send("OnPhotonPlayerConnected", p);
        return p;
    }

    // The player leaves; the objects it instantiated are destroyed, as PUN cleans them up.
    public static void RemovePlayer(PhotonPlayer p)
    {
        Room room = PhotonNetwork.rooms.Find(r => r.players.Contains(p));
        if (room == null)
            return;
        PhotonNetwork.Leave(room, p, e => e.Key == p);
        if (room == PhotonNetwork.room)
            PhotonNetwork.Send("OnPhotonPlayerDisconnected", p);
    }

    // The copy of another player's object, as it arrives here (not mine); calls OnPhotonInstantiate.
    public static GameObject InstantiateAs(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        return PhotonNetwork.Spawn(owner, prefabName, position, rotation);
    }

    // One serialization: the owner's scripts write, the copy's scripts read the same values in order.
    public static void Stream(PhotonView from, PhotonView to)
    {
        PhotonStream write = new PhotonStream(true, null);
        PhotonMessageInfo info = new PhotonMessageInfo(from.owner, from);
        foreach (MonoBehaviour mb in from.GetComponents<MonoBehaviour>())
            PhotonNetwork.Call(mb, "OnPhotonSerializeView", new object[] { write, info });
        PhotonStream read = new PhotonStream(false, write.Data);
        foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>())
            PhotonNetwork.Call(mb, "OnPhotonSerializeView", new object[] { read, new PhotonMessageInfo(from.owner, to) });
    }
}
