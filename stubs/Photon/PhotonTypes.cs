// Stand-in for Photon PUN: the types scripts use (PunBehaviour, PhotonView, PhotonPlayer, Room, options, stream, enums, Hashtable). Not Photon's code.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: a missing key reads as null.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; TryGetValue(key, out value); return value; }
            set { base[key] = value; }
        }

        // Photon's merge: a null value removes the key.
        internal void Merge(Hashtable changes)
        {
            foreach (var e in changes)
            {
                if (e.Value == null)
                    Remove(e.Key);
                else
                    base[e.Key] = e.Value;
            }
        }
    }

    public enum MatchmakingMode { FillRoom, SerialMatching, RandomMatching }
}

namespace ExitGames.Client.GUI
{
    public enum GizmoType { WireSphere, Sphere, WireCube, Cube }
}

namespace Photon
{
    // Receives the network callbacks that PhotonNetwork sends to every script.
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
        private PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null)
                    pvCache = GetComponent<PhotonView>();
                return pvCache;
            }
        }

        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnPhotonInstantiate(PhotonMessageInfo info) { }
    }
}

public enum DisconnectCause
{
    DisconnectByServerUserLimit, ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByServerLogic,
    Exception, InvalidAuthentication, MaxCcuReached, InvalidRegion, DisconnectByClientTimeout
}

public enum LobbyType { Default, SqlLobby, AsyncRandomLobby }

public class TypedLobby
{
    public string Name;
    public LobbyType Type;
}

public class RoomOptions
{
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
    public byte maxPlayers;
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name;
    public bool isLocal { get; internal set; }
    public Hashtable customProperties { get; internal set; }

    internal PhotonPlayer(int id, bool isLocal, string name)
    {
        ID = id;
        this.isLocal = isLocal;
        this.name = name;
        customProperties = new Hashtable();
    }

    // Merges into the player's properties; the others in the room hear of it a frame later.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        customProperties.Merge(propertiesToSet);
        if (PhotonNetwork.room != null && PhotonNetwork.room.players.Contains(this))
            PhotonNetwork.Send("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, propertiesToSet });
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'", ID, name);
    }
}

public class Room
{
    public string name { get; internal set; }
    public bool open = true;
    public int maxPlayers;
    public Hashtable customProperties { get; internal set; }
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    internal Room(string name, Hashtable props, int maxPlayers)
    {
        this.name = name;
        this.maxPlayers = maxPlayers;
        customProperties = new Hashtable();
        if (props != null)
            customProperties.Merge(props);
    }

    public int playerCount
    {
        get { return players.Count; }
    }

    // 0 max players means no limit.
    internal bool Full
    {
        get { return maxPlayers > 0 && players.Count >= maxPlayers; }
    }

    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        customProperties.Merge(propertiesToSet);
        if (PhotonNetwork.room == this)
            PhotonNetwork.Send("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1}/{2} players, open: {3}", name, playerCount, maxPlayers, open);
    }
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender { get; private set; }
    public PhotonView photonView { get; private set; }

    internal PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
    {
        this.sender = sender;
        photonView = view;
    }
}

// One direction of a view's serialization: the owner writes values, a copy reads them in the same order.
public class PhotonStream
{
    private readonly List<object> data;
    private int readIndex;

    public bool isWriting { get; private set; }
    public bool isReading { get { return !isWriting; } }

    internal PhotonStream(bool write, List<object> incoming)
    {
        isWriting = write;
        data = incoming ?? new List<object>();
    }

    internal List<object> Data { get { return data; } }

    public void SendNext(object obj)
    {
        if (isWriting)
            data.Add(obj);
    }

    public object ReceiveNext()
    {
        return isReading && readIndex < data.Count ? data[readIndex++] : null;
    }
}

// The network identity of an object: its id and owning player.
public class PhotonView : MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner { get; internal set; }

    // An object not instantiated over the network belongs to the master client; out of a room the
    // local client is that.
    public bool isMine
    {
        get { return owner != null ? owner.isLocal : PhotonNetwork.isMasterClient; }
    }
}
