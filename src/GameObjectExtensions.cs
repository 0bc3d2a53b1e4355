/// <summary>
/// Adds GetActive to GameObject, reading activeInHierarchy, so inactive parents count.
/// </summary>
public static class GameObjectExtensions
{
    public static bool GetActive(this UnityEngine.GameObject target) { return target.activeInHierarchy; }
}
