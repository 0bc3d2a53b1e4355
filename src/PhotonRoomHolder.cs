/*
 * Wraps a Photon room's type and map custom properties. The getters read the room's current
 * properties, the setters change cached fields, and Save publishes those fields through
 * GenerateRoomProperties.
 */
using System;
using UnityEngine;

public class PhotonRoomHolder {
    private RoomType type;
    private string map;

    public Room PhotonRoom { get; internal set; }

    public static PhotonRoomHolder With(Room room) {
        PhotonRoomHolder holder = new PhotonRoomHolder();
        holder.PhotonRoom = room;
        holder.type = holder.Type;
        holder.map = holder.Map;
        return holder;
    }

    public RoomType Type {
        get {
            // A missing type reads as the RoomType value numbered 0.
            return (RoomType)(PhotonRoom.customProperties.ContainsKey(PhotonMatchmaker.ROOM_TYPE_PROPERTY) ? (int)PhotonRoom.customProperties[PhotonMatchmaker.ROOM_TYPE_PROPERTY] : 0);
        }
        set {
            type = value;
        }
    }

    public string Map {
        get {
            return PhotonRoom.customProperties.ContainsKey(PhotonMatchmaker.ROOM_MAP_PROPERTY) ? (string)PhotonRoom.customProperties[PhotonMatchmaker.ROOM_MAP_PROPERTY] : PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
        }
        set {
            map = value;
        }
    }
    
    public PhotonRoomHolder Save() {
        PhotonRoom.SetCustomProperties(PhotonMatchmaker.GenerateRoomProperties(type, map), null, false);
        return this;
    }

    public bool Full {
        get {
            // This compares the current count to the cap. With a cap of 0 (no limit), a room that
            // holds players is never reported full.
            return PhotonRoom != null && PhotonRoom.maxPlayers == PhotonRoom.playerCount;
        }
    }

    public override string ToString() {
        return String.Format("PhotonRoom={0}, Type={1}, Map={2}", PhotonRoom, this.Type, this.Map);
    }
}
