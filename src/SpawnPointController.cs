/*
 * Marks a spawn point as occupied while a collider on a masked layer stays in its trigger. Any
 * such exit clears the flag, even if another collider is still inside, until the next stay
 * callback sets it again.
 */
using UnityEngine;

public class SpawnPointController : MonoBehaviour 
{
    public LayerMask layers = -1;

    public bool IsOccupied { get; protected set; }


    void OnTriggerStay( Collider c )
    {
        if (Utilities.IsMaskContainsLayer(layers, c.gameObject.layer))
        {
            IsOccupied = true;
        }
    }

    void OnTriggerExit( Collider c )
    {
        if (Utilities.IsMaskContainsLayer(layers, c.gameObject.layer))
        {
            IsOccupied = false;
        }
    }
}
