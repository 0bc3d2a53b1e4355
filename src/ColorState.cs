/// <summary>
/// Lock state of a ColorSetting colour, stored in prefs as its number (0 is open).
/// </summary>
public enum ColorState
{
    Opened = 0,
    ClosedByAds,
    ClosedByTime
}
