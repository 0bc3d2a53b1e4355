/*
 * Drives a flashing siren. Update swaps the material and light intensity every interval seconds,
 * and Play and Stop control a looping clip on an AudioSource that is added on first use. Enabling
 * and disabling the component turns the light and sound on or off together.
 */
using UnityEngine;

public class Blinker : MonoBehaviour
{
	public Material blinkOn;
	public Material blinkOff;
	public Light light;

	public AudioClip sirenClip;

	public float interval;
	public float lightIntensity;
	
	private bool enable;

	private float time;
	private bool blink;
	private Renderer rend;
    private AudioSource audioSource;
	
	void Awake()
	{
		rend = GetComponent<Renderer>();
		time = interval;
		light.enabled = false;
	}

	void OnEnable()
	{
		if (light){
			light.enabled = true;
		}
        Play();
	}
	
	void OnDisable()
	{
		if (light){
			light.enabled = false;
		} 
		Stop();
	}
	
	void Update()
	{
		time -= Time.deltaTime;
		
		if (time <= 0)
		{
			// The countdown restarts from interval, so each phase lasts about interval seconds;
			// with 0.5 the blinker completes one full on-off cycle per second.
			time = interval;
			 
			blink = !blink;
			
			rend.material = blink ? blinkOn : blinkOff;
			light.intensity = blink ? lightIntensity : 0;
		}
	}

	/// <summary>
	/// Toggles only the sound and the reset visuals; Update keeps blinking while the component is
	/// enabled.
	/// </summary>
	public void OnOff()
	{
		enable = !enable;

		if (enable) {
			Play();
		} else {
		    Stop();
		}
    }

    public void SetActive(bool enabled)
    {
        this.enabled = enabled;

        if (enable)
        {
            Play();
        }
        else
        {
            Stop();
        }
    } 

    private void Play()
    {
        // The AudioSource is created on demand, so Play and Stop both work before either has run.
        if (!audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.clip = sirenClip;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void Stop()
    {
        if (!audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.Stop();
        // Stop leaves the off material and zero intensity, so a stopped blinker shows dark until
        // the next toggle in Update.
        rend.material = blinkOff;
        light.intensity = 0;
    }
}
