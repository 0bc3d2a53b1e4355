/*
 * Turns shadows on or off for every active Light in the scene from a UI toggle and persists the
 * choice. Start restores the stored preference, which defaults to on.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleShadows : MonoBehaviour
{
    public Toggle toggle;
    [Space]
    public Light sun;

    /// <summary>
    /// Applies to lights found at the moment of the call, so lights that become active later keep
    /// their own shadow setting.
    /// </summary>
    public void OnTggleStateChanged(bool value)
    {
        var lights = FindObjectsOfType<Light>();
        foreach (var l in lights)
        {
            // On means soft shadows; hard shadows are never chosen here.
            l.shadows = value ? LightShadows.Soft : LightShadows.None;
        }

        ExtendedPrefs.SetBool(Constants.SHADOWS_PREF, value);
    }

    void Start()
    {
        // Read once at start, then pushed to both the toggle and every light so the UI and the
        // scene agree.
        var shadowsEnabled = ExtendedPrefs.GetBool(Constants.SHADOWS_PREF, true);
        toggle.isOn = shadowsEnabled;

        var lights = FindObjectsOfType<Light>();
        foreach (var l in lights)
        {
            l.shadows = shadowsEnabled ? LightShadows.Soft : LightShadows.None;
        }
    }
}
