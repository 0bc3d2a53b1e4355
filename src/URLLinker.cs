/*
 * Opens the given URL through Application.OpenURL, for calls from UI events.
 */
using UnityEngine;

public class URLLinker : MonoBehaviour
{
    public void OpenLink(string url)
    {
        Application.OpenURL(url);
    }
}
