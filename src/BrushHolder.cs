/*
 * Component that only exposes one RawImage field, set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrushHolder : MonoBehaviour {
    public RawImage image;
}
