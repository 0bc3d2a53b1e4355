/*
 * Keeps one music player alive across scenes and plays its musicLoop clips in order, wrapping
 * around at the end. Awake settles which instance survives: a newcomer with destroyInstance
 * replaces the old one; otherwise the newcomer may pass its playlist over and then destroys
 * itself. Start configures the AudioSource and plays the current clip. Update advances to the next
 * clip whenever one has finished, unless Stop or Pause has set stopSound.
 */
using UnityEngine;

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
        if (instance != null  && destroyInstance) 
        {  
            Destroy( instance.gameObject);  
            // This is cleared at once because Destroy only takes effect at the end of the frame;
            // clearing it lets the check below make this object the instance.
            instance = null;
        }  

        if( instance != null && instance != this )  
        {  
            if (overrideLoop)
            {
                StaticSoundManager.Instance.musicLoop = musicLoop;
                StaticSoundManager.Instance.playOnAwake = playOnAwake;
                // The old player's current clip finishes first, and Reset makes the following
                // PlayNext start at index 0 of the new list.
                Instance.Reset();
            }
            Destroy( gameObject );  
            return;  
        }
        instance = this;  
        if ( !destroyInstance)
        {
            DontDestroyOnLoad( gameObject );  
        }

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
        // loop is false, so a clip ends and Update's PlayNext moves on through musicLoop; a single
        // clip repeats that way.
        Audio.bypassReverbZones = Audio.bypassListenerEffects = Audio.bypassEffects = true;
        Audio.loop = false;

        // With an empty playlist the source stays idle.
        if ( musicLoop.Length == 0 ) return;

        if (playOnAwake && !stopSound)
        {
            // currentSoundIndex starts at 0, so this plays the first clip. With playOnAwake off,
            // Update does not start playback on its own unless the AudioSource already holds a
            // clip.
            PlayCurrent();
        }
    }

    public void Reset()
    {
        // PlayNext steps forward first, so the next clip is the first.
        currentSoundIndex = -1;
    }

    void Update() 
    {
        // After Stop or Pause (stopSound) the source stays silent until Play.
        if ( !stopSound && !Audio.isPlaying && Audio.clip != null ) 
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
        // Example: with three clips and index 2, (2 + 1) % 3 = 0; an empty list yields -1, which
        // PlayCurrent ignores.
        currentSoundIndex = musicLoop.Length > 0 ? (currentSoundIndex + 1) % musicLoop.Length : -1;
        PlayCurrent();   
    }

    public void Stop() 
    {
        stopSound = true;
        Audio.Stop();
    }

    public void Pause() 
    {
        stopSound = true;
        // Unlike Stop, Pause keeps the playback position, so Play continues from where it left
        // off.
        Audio.Pause();
    }

    public void Play() 
    {
        stopSound = false;
        Audio.Play();
    }
}
