/*
 * Drives Photon matchmaking and reports progress to subclasses through the OnMatchmakerEvent hook.
 * A join or create request is kept in the three temp fields so it survives the asynchronous steps.
 * Joining while already in a room leaves that room first, and OnConnectedToMaster then replays the
 * request. A failed random join falls back to creating a room with the same type, map and cap. A
 * successful join clears the request, and UNDEFINED in tempRoomType marks that nothing is pending.
 */
using UnityEngine;

public class PhotonMatchmakerBehaviour : Photon.PunBehaviour {

    private RoomType tempRoomType;
    private string tempRoomMap;
    private byte tempMaxPlayers;
    
    /// <summary>
    /// Subclasses override this to react. T is the argument's type, such as DisconnectCause or
    /// PhotonPlayer; bare events pass object with a null argument.
    /// </summary>
    protected virtual void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg) {        
    }

    protected void OnMatchmakerEvent(MatchmakerEventType e) {
        OnMatchmakerEvent(e, null as object);
    }

    protected void Connect(string version = "1.0") {
        PhotonNetwork.ConnectUsingSettings(version);
    }

    protected void Disconnect() {
        PhotonNetwork.Disconnect();
    }

    protected virtual void JoinFreeRide(string mapId = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED) {
        // Free-ride rooms are joined with the undefined map, using FREE_RIDE_PLAYERS_COUNT as the
        // cap (20 unless changed).
        JoinRace(RoomType.FREE_RIDE, PhotonMatchmaker.MAP_PROPERTY_UNDEFINED, PhotonMatchmaker.FREE_RIDE_PLAYERS_COUNT);
    }

    protected virtual void JoinRace(RoomType type, string mapId = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED, byte maxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT) {
        Debug.Log("Joining race " + type + " map " + mapId);
        tempRoomType = type;
        tempRoomMap = mapId;
        tempMaxPlayers = maxPlayers;
        // The stored request is not lost when leaving: once the client is back on the master
        // server, OnConnectedToMaster calls JoinRace again with it.
        if (PhotonNetwork.inRoom) {
            OnMatchmakerEvent(MatchmakerEventType.SWITCH_ROOM_STARTED);
            PhotonNetwork.LeaveRoom();
        } else {
            // This matches only rooms whose type and map properties equal these values and, for a
            // nonzero maxPlayers, whose cap matches. When no room is found,
            // OnPhotonRandomJoinFailed creates one.
            PhotonNetwork.JoinRandomRoom(
                PhotonMatchmaker.GenerateRoomProperties(type, mapId),
                maxPlayers,
                ExitGames.Client.Photon.MatchmakingMode.RandomMatching,
                PhotonMatchmaker.Lobby,
                null);
        }
    }    

    protected virtual void CreateRace(RoomType type, string mapId = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED, byte maxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT) {
        Debug.Log("Creating race " + type + " map " + mapId);
        tempRoomType = type;
        tempRoomMap = mapId;
        tempMaxPlayers = maxPlayers;
        // A null name lets the server choose one. The room is published with the type and map
        // lobby properties so later random joins can find it.
        PhotonNetwork.CreateRoom(null, PhotonMatchmaker.GenerateRoomOptions(type, mapId, maxPlayers), PhotonMatchmaker.Lobby);
	}    

    public override void OnJoinedRoom() {
        Debug.Log("Room joined");
        tempRoomType = RoomType.UNDEFINED;
        tempRoomMap = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
        tempMaxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT;
        OnMatchmakerEvent(MatchmakerEventType.ROOM_JOINED);
	}

    public override void OnLeftRoom() {
        Debug.Log("Left room");
    }

    public override void OnConnectedToMaster() {
        Debug.Log("Connected to master");
        OnMatchmakerEvent(MatchmakerEventType.CONNECTED);
        // Every arrival at the master server with no pending request, including the first one
        // after Connect, raises FAIL_TO_JOIN_ROOM right after CONNECTED.
        if (tempRoomType != RoomType.UNDEFINED) {
            JoinRace(tempRoomType, tempRoomMap, tempMaxPlayers);
        } else {
            Debug.Log("Failed to join room. Empty temp state! Exit matchmaker.");
            tempRoomType = RoomType.UNDEFINED;
            tempRoomMap = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
            tempMaxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT;
            OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_JOIN_ROOM);
        }
    }

    public override void OnConnectionFail(DisconnectCause cause) {
        base.OnConnectionFail(cause);
        OnMatchmakerEvent(MatchmakerEventType.CONNECTION_LOST, cause);
        Debug.Log("Connection fail " + cause);
    }

    public override void OnDisconnectedFromPhoton() {
        base.OnDisconnectedFromPhoton();
        Debug.Log("Disconnected");
        OnMatchmakerEvent(MatchmakerEventType.DISCONNECTED);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
        if (tempRoomType != RoomType.UNDEFINED) {
            Debug.Log("Failed to join room. " + tempRoomType + " map " + tempRoomMap);
            CreateRace(tempRoomType, tempRoomMap, tempMaxPlayers);
        } else {
            Debug.Log("Failed to join room. Empty temp state! Exit matchmaker.");
            OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_JOIN_ROOM);
        }
        // This reset runs after CreateRace has stored the same values, so the request is cleared
        // in both branches.
        tempRoomType = RoomType.UNDEFINED;
        tempRoomMap = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
        tempMaxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT;
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
        Debug.Log("Failed to create room. Exit matchmaker.");
        OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_CREATE_ROOM);
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
        Debug.Log("Player connected " + newPlayer.name);
        OnMatchmakerEvent(MatchmakerEventType.PLAYER_CONNECTED, newPlayer);
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
        Debug.Log("Player disconnected " + otherPlayer.name);
        OnMatchmakerEvent(MatchmakerEventType.PLAYER_DISCONNECTED, otherPlayer);
    }
}
