namespace RALNEDEX
{
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Loads a scene at once or through the loading scene, whose LevelLoader reads the target's
    /// name from Constants.SCENE_TO_LOAD_PREF; showAd asks AdsManager for its Loading ad.
    /// </summary>
    public static class SceneLoader
    {
        public static void LoadScene(OGScene scene, bool throughLoadingScene, bool showAd)
        {
            LoadScene(SceneName(scene), throughLoadingScene, showAd);
        }

        /// <summary>
        /// The loading scene needs the name, so the build index is turned into the name of that
        /// (loaded) scene.
        /// </summary>
        public static void LoadScene(int buildIndex, bool throughLoadingScene, bool showAd)
        {
            if (throughLoadingScene)
            {
                LoadScene(SceneManager.GetSceneByBuildIndex(buildIndex).name, true, showAd);
                return;
            }
            SceneManager.LoadScene(buildIndex);
            ShowLoadingAd(showAd);
        }

        public static string SceneName(OGScene scene)
        {
            switch (scene)
            {
                case OGScene.MENU:
                    return Constants.MENU_SCENE;
                case OGScene.GARAGE:
                    return "Garage";
                case OGScene.SELECT_LEVEL:
                    return "SelectLevel";
                default:
                    return "City";
            }
        }

        private static void LoadScene(string sceneName, bool throughLoadingScene, bool showAd)
        {
            if (throughLoadingScene)
            {
                PlayerPrefs.SetString(Constants.SCENE_TO_LOAD_PREF, sceneName);
                sceneName = Constants.LOAD_SCENE;
            }
            SceneManager.LoadScene(sceneName);
            ShowLoadingAd(showAd);
        }

        private static void ShowLoadingAd(bool showAd)
        {
            if (showAd && AdsManager.Instance)
                AdsManager.Instance.ShowAds(AdsManager.Location.Loading);
        }
    }
}
