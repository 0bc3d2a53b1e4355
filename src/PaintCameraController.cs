/*
 * Maps a position name to one of four configured Vector2 values and raises onCameraChanged with
 * the chosen value.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
public class PaintCameraController : MonoBehaviour {

	public Vector2 front;
	public Vector2 back;
	public Vector2 left;
	public Vector2 right;

	[System.Serializable]
	public class Vector2Event : UnityEvent<Vector2> { }

	[Space]
	public Vector2Event onCameraChanged;

	public void OnCameraChange ( string position ) {

		switch ( position ) {
		case "front":
			onCameraChanged.Invoke( front );
			break;
		case "back":
			onCameraChanged.Invoke( back );
			break;
		case "right":
			onCameraChanged.Invoke( right );
			break;
		case "left":
			onCameraChanged.Invoke( left );
			break;
		// Unknown names, or names in a different letter case, raise no event.
		default:
			break;
		}

	}
}
