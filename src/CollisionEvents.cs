/*
 * Turns physics collisions into inspector-wired UnityEvents for enter, stay and exit, raising each
 * only when the other collider's layer passes the mask check.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEvents : MonoBehaviour 
{
	[Space]
    public UnityEvent enter;
    public UnityEvent stay;
    public UnityEvent exit;

    /// <summary>
    /// Starts at 0, so whether any event fires depends on the layers chosen in the inspector.
    /// </summary>
    public LayerMask mask = 0;


	private void OnCollisionEnter (Collision c)
	{
		if (Utilities.IsMaskContainsLayer (mask, c.collider.gameObject.layer)) {
			enter.Invoke ();
		}
	}


	private void OnCollisionStay(Collision c)
	{
		// This runs on every physics step while contact lasts, so stay listeners can be invoked
		// many times per second.
		if (Utilities.IsMaskContainsLayer (mask, c.collider.gameObject.layer)) {
			stay.Invoke ();
		}
	}


	private void OnCollisionExit (Collision c)
	{
		if (Utilities.IsMaskContainsLayer (mask, c.collider.gameObject.layer)) {
			exit.Invoke ();
		}
	}
}
