/*
 * Fades its Image from transparent to opaque white and reverses after showLogoDelay seconds. Once
 * the image is nearly transparent again, loads nextLevelName if one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {
	public float fadeSpeed = 1.5f;
	public float showLogoDelay = 5f;

	private Image image;
	public string nextLevelName;
	private Color32 transparentWhite = new Color32(255, 255, 255, 0);
	private Color32 opaqueWhite = new Color32(255, 255, 255, 255);
	private bool up = true;

	void Awake() {
		image = GetComponent<Image>();
		image.color = transparentWhite;

		Invoke("ShowLogo", showLogoDelay);
	}

	private void ShowLogo() {
		up = false;
	}
	
	void Update () {
		if(up) {
			// Each frame closes a fadeSpeed * deltaTime share of the gap to the target.
			image.color = Color.Lerp(image.color, opaqueWhite, fadeSpeed * Time.deltaTime);
		}
		else {
			// With fadeSpeed 1.5 at 60 frames per second, each frame closes about 2.5% of the
			// remaining gap, so the fade slows as it nears its target.
			image.color = Color32.Lerp(image.color, transparentWhite, fadeSpeed * Time.deltaTime);
			if(image.color.a <= 0.01f && nextLevelName != null && !nextLevelName.Equals(string.Empty)) {
				Application.LoadLevel(nextLevelName);
			}
		}
	}
}
