// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource, AudioListener; nothing is heard, state is kept. Not Unity's code.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Blank placeholder for missing art: a silent clip a minute long.
        AudioClip() { }
        public float length { get; private set; } = 60f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_BypassEffects, m_BypassListenerEffects, m_BypassReverbZones;
        bool playing, paused;
        float startedAt;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool bypassEffects { get => m_BypassEffects; set => m_BypassEffects = value; }
        public bool bypassListenerEffects { get => m_BypassListenerEffects; set => m_BypassListenerEffects = value; }
        public bool bypassReverbZones { get => m_BypassReverbZones; set => m_BypassReverbZones = value; }

        // Playing lasts until Stop or Pause, or until a clip that does not loop has ended (in real time); without a clip
        // nothing plays, as in Unity.
        public bool isPlaying => playing && !paused && m_Clip != null && (m_Loop || Time.realtimeSinceStartup - startedAt < m_Clip.length);
        public void Play() { playing = m_Clip != null; paused = false; startedAt = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        static AudioListener() { Host.ResetHooks += () => pause = false; }
    }
}
