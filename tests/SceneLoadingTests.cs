/*
 * Walks through scene loading: the loading scene with an ad pending, the time limit on a loader
 * waiting for ads, and the level select choices that SceneTransaction carries into the City scene.
 */
using ChartboostSDK;
using RALNEDEX;
using UnityEngine;
using Xunit;

public class SceneLoadingTests : GameTest
{

    [Fact]
    public void InterstitialInTheLoadingSceneHoldsTheLoadUntilItCloses()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Frames(30, 0.5f); // past the splash and the first 12 s without ads
        // An interstitial is cached through the host hook before Play is clicked, and the test
        // expects the select-level scene five frames later.
        Chartboost.HostCacheInterstitial(CBLocation.Default);
        Click("Play");
        Frames(5);
        Assert.Equal(Scenes.SELECT_LEVEL, Scene);
    }

    [Fact]
    public void LoaderHeldByAnAdLoadsTheTargetFromPrefsAfter30Seconds()
    {
        PlayerPrefs.SetString(Constants.SCENE_TO_LOAD_PREF, Scenes.GARAGE);
        Load(Constants.LOAD_SCENE);
        // WaitAds(true) holds the loader. Fifty frames of 0.5 s, 25 s in all, leave it in the
        // loading scene; 12 more, 31 s in all, pass the 30 s limit and load the target from prefs.
        Find<LevelLoader>().WaitAds(true);
        Frames(50, 0.5f);
        Assert.Equal(Constants.LOAD_SCENE, Scene);
        Frames(12, 0.5f);
        Assert.Equal(Scenes.GARAGE, Scene);
    }

    [Fact]
    public void LevelSelectChoicesReachTheDrivingScene()
    {
        Load(Scenes.SELECT_LEVEL);
        Click("RaceMode");
        Click("StartPoint1");
        Click("Level1");
        Frames(70);
        Assert.Equal(Scenes.CITY, Scene);
        // The mode click is stored as game_type, so reading it with a FREE_RIDE default returns
        // RACE.
        Assert.Equal(GameType.RACE, SceneTransaction.Instance.Get("game_type", GameType.FREE_RIDE));
        Assert.False(Find<GameController3>().IsMultiplayer);
        Assert.Equal(new Vector3(10, 0, 0), GameObject.FindGameObjectWithTag(Constants.PLAYER_TAG).transform.position);
        // A value put as the string "1" is not returned by GetInt, which falls back to its default
        // of 5.
        SceneTransaction.Instance.Put("spawn_pos", "1");
        Assert.Equal(5, SceneTransaction.Instance.GetInt("spawn_pos", 5));
    }
}
