using UnityEngine;

/// <summary>
/// Marks the car's hands object, which GameController3.UpdateHands shows in the FPS camera.
/// </summary>
public class hands : MonoBehaviour
{
}
