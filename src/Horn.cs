/*
 * Plays a car horn from an AudioSource that is found or added on enable. PlayHorn loops the
 * current clip until StopHorn, and SetCustomHorn swaps the clip until Reset restores the default.
 */
using UnityEngine;

public class Horn : MonoBehaviour {

    public AudioClip defaultHorn;

    private AudioSource source;

    private void OnEnable()
    {
        source = GetComponent<AudioSource>();
        if(!source)
            source = gameObject.AddComponent<AudioSource>();
        source.clip = defaultHorn;
        source.loop = false;
        source.playOnAwake = false;
    }

    /// <summary>
    /// False until OnEnable has found or added the source.
    /// </summary>
    public bool IsPlaying { get { return source && source.isPlaying; } }

    public void PlayHorn()
    {
        source.loop = true;
        source.Play();
    }

    public void StopHorn()
    {
        source.loop = false;
        source.Stop();
    }

    public void SetCustomHorn(AudioClip clip)
    {
        source.clip = clip;
    }

    public void Reset()
    {
        if (source)
            source.clip = defaultHorn;
    }
}
