/// <summary>
/// Categories of car parts; the number goes into the prefs key of a category's unlocked parts.
/// </summary>
public enum CarPartCategories
{
    WHEELS,
    SPOILERS,
    BODY,
    HEIGHT
}
