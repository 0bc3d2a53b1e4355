/*
 * Holds references for a color selection button, its lock overlay and the color entry it stands
 * for.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorButton : MonoBehaviour
{
	public Button button;
	public Image image;

	public GameObject lockObject;
	public Text timeText;

	/// <summary>
	/// Assigned at runtime rather than in the inspector, so it stays unset until code sets it.
	/// </summary>
	public CarTuningController.ColorState colorEntity { get; set; }

	public void SetLocked(bool value)
	{
		if (lockObject) {
			lockObject.SetActive (value);
		}
	}
}
