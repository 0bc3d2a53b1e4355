// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager, Scene. Not Unity's code.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int index;
        public int buildIndex => index;
        public string name => IsValid() ? Engine.scenes[index].name : null;
        public bool IsValid() => index >= 0 && index < Engine.scenes.Count;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { index = Engine.activeScene };
        public static Scene GetSceneByBuildIndex(int buildIndex) =>
            new Scene { index = buildIndex >= 0 && buildIndex < Engine.scenes.Count ? buildIndex : -1 };

        // The load happens at the end of the frame; one asked for between frames, before the next frame.
        public static void LoadScene(string sceneName)
        {
            int index = Engine.SceneIndex(sceneName);
            if (index < 0) Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
            else Engine.pendingScene = index;
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded");
            else Engine.pendingScene = sceneBuildIndex;
        }
    }
}
