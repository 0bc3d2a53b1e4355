/*
 * Lets a scene object carry a car's content state for other code to read.
 */
using UnityEngine;

public class CarStateHolder : MonoBehaviour {
    public ContentSettings.CarState state;
}
