/*
 * Holds the Photon property keys and defaults for rooms and players. Builds the room property
 * table and the options used to create and filter rooms. Wraps the current room and the local
 * player in holder objects.
 */
using ExitGames.Client.Photon;

public class PhotonMatchmaker {
    internal const string PLAYER_CAR_PROPERTY = "player_car";
    internal const string PLAYER_CAR_COLOR_PROPERTY = "car_color";
    internal const string PLAYER_NICKNAME_PROPERTY = "nickname";
    internal const string PLAYER_CARNUMBER_PROPERTY = "car_number";
    internal const string PLAYER_TUNING_STATE_PROPERTY = "tuning_state";

    internal const string ROOM_TYPE_PROPERTY = "room_type";
    internal const string ROOM_MAP_PROPERTY = "room_map";

    internal const string MAP_PROPERTY_UNDEFINED = "map_undefined";            
    /// <summary>
    /// Photon treats a maximum of 0 players as no limit.
    /// </summary>
    internal const int MAX_PLAYERS_NO_LIMIT = 0;

    public static byte FREE_RIDE_PLAYERS_COUNT = 20;
    public static string FREE_RIDE_MAP = "0000.Free_Ride";

    public static Hashtable GenerateRoomProperties(RoomType roomType, string map) {
        Hashtable roomCustomProps = new Hashtable();
        roomCustomProps.Add(ROOM_TYPE_PROPERTY, roomType);
        roomCustomProps.Add(ROOM_MAP_PROPERTY, map);
        return roomCustomProps;
    }

	public static RoomOptions GenerateRoomOptions(RoomType type, string map, byte maxPlayers) {
        // Listing both keys for the lobby is what lets JoinRandomRoom filter rooms by type and
        // map.
        return new RoomOptions() {
            customRoomProperties = GenerateRoomProperties(type, map),
            customRoomPropertiesForLobby = new string[] { ROOM_TYPE_PROPERTY, ROOM_MAP_PROPERTY },
            maxPlayers = maxPlayers
		};
    }

    public static TypedLobby Lobby {
        get {
            // A new lobby object is built on each read, with the asynchronous random lobby type.
            return new TypedLobby() {
                Type = LobbyType.AsyncRandomLobby
            };
        }
    }

    public static PhotonRoomHolder Room {
        get {
            // This is null outside a room, so callers must check it before use.
            return PhotonNetwork.inRoom ? PhotonRoomHolder.With(PhotonNetwork.room) : null;
        }
    }

    public static PhotonPlayerHolder Player {
        get {
            return PhotonNetwork.player != null ? PhotonPlayerHolder.With(PhotonNetwork.player) : null;
        }
    }
}
