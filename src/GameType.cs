/// <summary>
/// The game mode chosen in the level select and read by the driving scene.
/// </summary>
public enum GameType
{
    FREE_RIDE,
    RACE,
    MULTIPLAYER_FREE_RIDE,
    MULTIPLAYER_RACE
}
