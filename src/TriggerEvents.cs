/*
 * Forwards trigger enter, stay and exit callbacks to UnityEvents set in the inspector, but only
 * for colliders whose layer is in mask.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvents : MonoBehaviour 
{
    [Space]
    public UnityEvent enter;
    public UnityEvent stay;
    public UnityEvent exit;

    public LayerMask mask = 0;

    void OnTriggerEnter( Collider c )
    {
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
        { 
            enter.Invoke();
        }
    }

    void OnTriggerStay( Collider c )
    {
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
        { 
            // Stay fires every physics step for each masked collider inside, so its listeners run
            // repeatedly.
            stay.Invoke();
        }
    }

    void OnTriggerExit( Collider c )
    {
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
        { 
            exit.Invoke();
        }
    }
}
