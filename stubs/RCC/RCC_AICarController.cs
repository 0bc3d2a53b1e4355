// Stand-in for Realistic Car Controller (RCC_AICarController): the AI driver's waypoint progress; it does not drive. Not RCC's code.
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
public class RCC_AICarController : MonoBehaviour
{
    public int currentWaypoint;

    // Starts the route over from its first waypoint.
    public void Reset()
    {
        currentWaypoint = 0;
    }
}
