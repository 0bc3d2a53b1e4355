namespace RALNEDEX
{
    /// <summary>
    /// The scenes the code loads by name; SceneLoader.SceneName gives each one's scene name.
    /// </summary>
    public enum OGScene
    {
        MENU,
        GARAGE,
        SELECT_LEVEL,
        CITY
    }
}
