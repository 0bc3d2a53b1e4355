/*
 * Forwards the attached Button's clicks to an inspector-assigned UnityEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent (typeof (Button))]
public class ButtonEvent : MonoBehaviour 
{
	public UnityEvent onClick;

	void OnEnable ()
	{
		var button = GetComponent<Button> ();
		// Removing before adding keeps one listener when the object is enabled again, so a click
		// fires onClick once.
		button.onClick.RemoveListener (OnClick);
		button.onClick.AddListener (OnClick);
	}


	private void OnClick ()
	{
        onClick.Invoke();
	}
}
