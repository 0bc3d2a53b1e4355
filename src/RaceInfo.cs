/// <summary>
/// One race of a driving scene, listed in GameController3.raceInfo; nothing reads its values yet.
/// </summary>
[System.Serializable]
public class RaceInfo
{
}
