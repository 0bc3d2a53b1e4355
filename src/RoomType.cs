/// <summary>
/// Type of a multiplayer room; UNDEFINED means no join is pending.
/// </summary>
public enum RoomType
{
    UNDEFINED = 0,
    FREE_RIDE
}
