// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource, AudioListener; nothing is heard, state is kept. Not Unity's code.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Blank placeholder for missing art: a silent clip.
        AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_BypassEffects, m_BypassListenerEffects, m_BypassReverbZones;
        bool playing, paused;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool bypassEffects { get => m_BypassEffects; set => m_BypassEffects = value; }
        public bool bypassListenerEffects { get => m_BypassListenerEffects; set => m_BypassListenerEffects = value; }
        public bool bypassReverbZones { get => m_BypassReverbZones; set => m_BypassReverbZones = value; }

        // Playing lasts until Stop or Pause; without a clip nothing plays, as in Unity.
        public bool isPlaying => playing && !paused;
        public void Play() { playing = m_Clip != null; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        static AudioListener() { Host.ResetHooks += () => pause = false; }
    }
}
