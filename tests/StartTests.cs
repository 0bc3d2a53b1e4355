/*
 * Covers startup: the splash sequence into the menu, the saved version code, keeping the screen
 * awake, the music manager that persists across scenes, and the splash faders. Make and
 * Host.LoadScene set up each case, and frame counts drive the timed behaviour.
 */
using System;
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    // Adds the component on an inactive object so fields are set before Awake, as a scene holds them.
    static T Make<T>(Action<T> set) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        set(c);
        go.SetActive(true);
        return c;
    }


    [Fact]
    public void SplashFadesIntoTheMenuWithOneMusicPlayerAcrossScenes()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        // After 360 frames the splash has handed over to the menu, the version code is saved as 1,
        // and exactly one music manager exists and is playing.
        Frames(360);
        Assert.Equal(Constants.MENU_SCENE, Scene);
        Assert.Equal("1.0", Build.Version);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.VERSION_CODE_PREF));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<StaticSoundManager>());
        Assert.True(StaticSoundManager.Instance.Audio.isPlaying);
    }

    [Fact]
    public void NewVersionCodeReplacesTheSavedOneAndLockScreenCanNeverSleep()
    {
        PlayerPrefs.SetInt(Constants.VERSION_CODE_PREF, 3);
        // The saved version code 3 is replaced by the component's 7. The lock screen controller,
        // set not to use system settings, sets the sleep timeout to never.
        Make<Patches>(p => p.newVersionCode = 7);
        Make<LockScreenController>(l => l.useSystemSettings = false);
        Frames(1);
        Assert.Equal(7, PlayerPrefs.GetInt(Constants.VERSION_CODE_PREF));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void MusicLoopsItsPlaylistAndLaterManagersOverrideOrReplaceIt()
    {
        Scenes.Register();
        // Each clip is one second long: 44100 samples at 44100 Hz.
        AudioClip Second(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
        AudioClip a = Second("A"), b = Second("B"), c = Second("C");
        var music = Make<StaticSoundManager>(m => m.musicLoop = new[] { a, b });
        Frames(1);
        Assert.Same(a, music.Audio.clip);
        // After 70 frames the first clip has ended and the playlist has moved from a to b. Stop
        // keeps b loaded but silent.
        Frames(70);
        Assert.Same(b, music.Audio.clip);
        music.Stop(); Frames(120);
        Assert.Same(b, music.Audio.clip);
        Assert.False(music.Audio.isPlaying);
        // After Play resumes, the playlist wraps from b back to a once the current clip ends.
        music.Play(); Frames(70);
        Assert.Same(a, music.Audio.clip);

        Host.LoadScene(Constants.MENU_SCENE); Frames(1);
        Assert.Same(music, StaticSoundManager.Instance);
        // A second manager with overrideLoop is destroyed, so Unity's null check makes it false.
        // It still hands its loop of c to the surviving instance.
        var dup = Make<StaticSoundManager>(m => { m.overrideLoop = true; m.musicLoop = new[] { c }; });
        Frames(1);
        Assert.False(dup);
        Frames(70);
        Assert.Same(c, music.Audio.clip);

        // With destroyInstance set, the newcomer destroys the existing manager and becomes the
        // instance.
        var replacing = Make<StaticSoundManager>(m => { m.destroyInstance = true; m.GetComponent<AudioSource>().clip = a; });
        Frames(1);
        Assert.False(music);
        Assert.Same(replacing, StaticSoundManager.Instance);
    }

    [Fact]
    public void SplashFadersFadeOutAfterTheirDelayAndLoadOnlyANamedScene()
    {
        Scenes.Register();
        // The fader with an empty nextLevelName only fades. Its alpha is about halfway at 30
        // frames, full at 230 and back to 0 at 360.
        var silent = Make<ScreenFader>(f => { f.gameObject.AddComponent<Image>(); f.showLogoDelay = 4; f.nextLevelName = string.Empty; });
        var fader = Make<ScreenFader1>(f => { f.gameObject.AddComponent<Image>(); f.showLogoDelay = 5.5f; f.nextLevelName = Constants.MENU_SCENE; });
        Frames(30);
        Assert.InRange(silent.GetComponent<Image>().color.a, 0.3f, 0.7f);
        Frames(200);
        Assert.Equal(1f, silent.GetComponent<Image>().color.a, 0.01f);
        // At 230 frames the second fader, with its longer delay, is still opaque white. It is half
        // faded at 360 and loads the menu only within the next 80 frames.
        var white = fader.GetComponent<Image>().color;
        Assert.True(white.r > 0.99f && white.g > 0.99f && white.b > 0.99f && white.a > 0.99f, white.ToString());
        Frames(130);
        Assert.Equal(0f, silent.GetComponent<Image>().color.a, 2);
        Assert.InRange(fader.GetComponent<Image>().color.a, 0.3f, 0.7f);
        Assert.NotEqual(Constants.MENU_SCENE, Scene);
        Frames(80);
        Assert.Equal(Constants.MENU_SCENE, Scene);
    }
}
