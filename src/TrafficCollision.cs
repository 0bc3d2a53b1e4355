/*
 * Stops a traffic car that moves along its parent's splineMove while a masked collider stays in
 * its trigger. The car resumes 2.1 seconds after such a collider leaves.
 */
using System.Collections;
using UnityEngine;
using SWS;

public class TrafficCollision : MonoBehaviour 
{
    public TrafficWheel[] trafficWheels;
    [Space]
    public LayerMask collisionMask = 0;

    private splineMove splineMove;
    private bool isCollided;
    private Coroutine goFurtherRoutine;


    void Start () 
    {
        splineMove = transform.parent.GetComponent<splineMove>();    
    }

    void OnTriggerStay( Collider c )
    {
        if (Utilities.IsMaskContainsLayer(collisionMask, c.gameObject.layer))
        {
            // This runs every physics step while the blocker is inside. Cancelling the pending
            // resume keeps the car stopped while a collider is still present, and the delay starts
            // over from the next exit.
            splineMove.Pause(0f);
            foreach (TrafficWheel tw in trafficWheels)
            {
                tw.Stoped = true;
            }

            if (goFurtherRoutine != null)
            {
                StopCoroutine(goFurtherRoutine);
                goFurtherRoutine = null;
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (Utilities.IsMaskContainsLayer(collisionMask, c.gameObject.layer))
        {
            isCollided = false;
            goFurtherRoutine = StartCoroutine(GoFurther());
        }
    }

    IEnumerator GoFurther()
    {
        // TrafficWheel spins only while splineMove is not paused, so resuming the mover also
        // restarts the wheels.
        yield return new WaitForSeconds(2.1f);
        splineMove.Resume();

        foreach (TrafficWheel tw in trafficWheels)
        {
            tw.Stoped = false;
        }
    }
}
