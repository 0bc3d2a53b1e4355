/*
 * Drives a full-screen Image from opaque black toward opaque white. After showLogoDelay seconds it
 * fades the image out to transparent and, once the image is nearly invisible, loads nextLevelName.
 * The up flag, cleared by the invoked ShowLogo, picks which target Update lerps toward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader1 : MonoBehaviour
{
    private Image image;
    public float fadeSpeed = 1.5f;
    public float showLogoDelay = 5f;
    public string nextLevelName;

    Color32 opaqueBlack = new Color32(0, 0, 0, 255);
    Color32 transparentWhite = new Color32(255, 255, 255, 0);
    Color32 opaqueWhite = new Color32(255, 255, 255, 255);
    bool up = true;


    void Awake()
    {
        image = GetComponent<Image>();
        image.color = opaqueBlack;

        Invoke("ShowLogo", showLogoDelay);
    }

    private void ShowLogo()
    {
        up = false;
    }

    void Update()
    {
        if (up)
        {
            // Each frame closes a fadeSpeed * deltaTime share of the gap to the target.
            image.color = Color.Lerp(image.color, opaqueWhite, fadeSpeed * Time.deltaTime);
        }
        else 
        {
            image.color = Color32.Lerp(image.color, transparentWhite, fadeSpeed * Time.deltaTime);

            // Lerp only approaches its target, so the 0.01 alpha threshold decides when the fade
            // counts as done; with an empty or null name the image just stays faded out.
            if (image.color.a <= 0.01f &&
                nextLevelName != null &&
                !nextLevelName.Equals(string.Empty)
                )
            {
                Application.LoadLevel(nextLevelName);
            }
        }
    }
}
