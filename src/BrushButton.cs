/*
 * Holds references for a brush selection button and shows or hides its lock overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrushButton : MonoBehaviour
{
	public Button button;
	public RawImage image;

	public GameObject lockObject;
	public Text timeText;

	public void SetLocked(bool value)
	{
		if (lockObject) {
			lockObject.SetActive (value);
		}
	}
}
