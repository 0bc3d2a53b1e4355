/// <summary>
/// Events that PhotonMatchmakerBehaviour raises through OnMatchmakerEvent.
/// </summary>
public enum MatchmakerEventType
{
    CONNECTED,
    CONNECTION_LOST,
    DISCONNECTED,
    ROOM_JOINED,
    SWITCH_ROOM_STARTED,
    FAIL_TO_JOIN_ROOM,
    FAIL_TO_CREATE_ROOM,
    PLAYER_CONNECTED,
    PLAYER_DISCONNECTED
}
