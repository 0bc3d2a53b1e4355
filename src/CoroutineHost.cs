using UnityEngine;

/// <summary>
/// Placed on a parent that stays active, so children that deactivate themselves (such as
/// TupleMissionController) can run coroutines on it.
/// </summary>
public class CoroutineHost : MonoBehaviour
{
}
