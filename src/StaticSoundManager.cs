using UnityEngine;

/// <summary>
/// A music player that persists across scenes as a single instance and loops through musicLoop.
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class StaticSoundManager : MonoBehaviour 
{
    public bool playOnAwake = true;

    public bool overrideLoop;
    public bool destroyInstance;
    public bool stopSound;

    static StaticSoundManager instance = null;  
    public static StaticSoundManager Instance  
    {
        get { return StaticSoundManager.instance; }  
    }

    [Space]
    public AudioClip[] musicLoop = new AudioClip[0];

    [HideInInspector]
    public AudioSource Audio { get; set; }

    int currentSoundIndex;


    void Awake () 
    {
        // With destroyInstance set, a new scene's manager replaces the old one instead of being
        // dropped.
        if (instance != null  && destroyInstance) 
        {  
            Destroy( instance.gameObject);  
            instance = null;
        }  

        // A duplicate hands its playlist to the surviving instance when overrideLoop is set, then
        // removes itself.
        if( instance != null && instance != this )  
        {  
            if (overrideLoop)
            {
                StaticSoundManager.Instance.musicLoop = musicLoop;
                StaticSoundManager.Instance.playOnAwake = playOnAwake;
                // Restarts the playlist index at the first clip; the new list plays once the
                // current clip ends.
                Instance.Reset();
            }
            Destroy( gameObject );  
            return;  
        }
        instance = this;  
        if ( !destroyInstance)
        {
            // Only a persistent instance survives scene loads.
            DontDestroyOnLoad( gameObject );  
        }

        // Audio is assigned in Start, so on a first Awake it is still null and this block is
        // skipped.
        if (Instance && Audio && Audio.clip)
        {
            if (stopSound)
            {
                Stop();
            }
            else 
            {
                Play();
            }
        }
    }

    void Start ()
    {   
        Audio = GetComponent<AudioSource>();
        // loop is true, so a single clip repeats and isPlaying stays true; PlayNext in Update runs
        // only once playback has stopped.
        Audio.bypassReverbZones = Audio.bypassListenerEffects = Audio.bypassEffects = Audio.loop = true;

        // With nothing to play the source stays idle.
        if ( Audio.clip == null && musicLoop.Length == 0 ) return;

        if (playOnAwake && !stopSound)
        {
            PlayCurrent();
        }
    }

    public void Reset()
    {
        currentSoundIndex = 0;
    }

    void Update() 
    {
        // This also fires after Stop or Pause, so a stopped source with a clip moves straight on
        // to the next track.
        if ( !Audio.isPlaying && Audio.clip != null ) 
        {
            PlayNext();
        }
    }

    public void PlayCurrent() 
    {
        if (currentSoundIndex != -1)
        {
            Audio.clip = musicLoop[currentSoundIndex];
            Audio.Play();
        }
    }

    public void PlayNext() 
    {
        // An empty playlist sets the index to -1, which PlayCurrent treats as nothing to play.
        currentSoundIndex = musicLoop.Length > 0 ? (currentSoundIndex + 1) % musicLoop.Length : -1;
        PlayCurrent();   
    }

    public void Stop() 
    {
        Audio.Stop();
    }

    public void Pause() 
    {
        Audio.Pause();
    }

    public void Play() 
    {
        Audio.Play();
    }
}
