using RALNEDEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashFadesIntoTheMenuWithOneMusicPlayerAcrossScenes()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Frames(300);
        Assert.Equal(Constants.MENU_SCENE, SceneManager.GetActiveScene().name);
        Assert.Equal("1.0", Build.Version);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.VERSION_CODE_PREF));
        Assert.Single(Object.FindObjectsOfType<StaticSoundManager>());
        Assert.True(StaticSoundManager.Instance.Audio.isPlaying);
    }
}
