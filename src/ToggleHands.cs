/*
 * Keeps the hands-visibility preference, which defaults to visible, in sync with a UI toggle and
 * broadcasts each change through a static event.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToggleHands : MonoBehaviour
{
    public delegate void HandsVisibilityDelegate(bool isVisible);

    /// <summary>
    /// Static, so listeners receive changes from any ToggleHands instance without holding a
    /// reference to it.
    /// </summary>
    public static event HandsVisibilityDelegate OnHandsVisibilityChanged;
    public Toggle toggle;

    void Start()
    {
        toggle.isOn = IsHandsVisible();
    }

    public void OnTggleStateChanged(bool value)
    {
        ExtendedPrefs.SetBool(Constants.HANDS_PREF, value);

        // The event is null when nothing has subscribed, so it is raised only when a listener
        // exists.
        if (OnHandsVisibilityChanged != null)
            OnHandsVisibilityChanged(value);
    }

    public static bool IsHandsVisible()
    {
        return ExtendedPrefs.GetBool(Constants.HANDS_PREF, true);
    }

}
