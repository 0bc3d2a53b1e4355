/*
 * Tints this object's material by setting its "_MaskColor" shader property to a given color.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class PaintRenderer : MonoBehaviour
{
    Renderer selfRenderer
    {
        get
        {
            return GetComponent<Renderer>();
        }
    }

    public void SetColor(Color color)
    {
        // Accessing material makes a per-renderer copy, so other objects sharing the material keep
        // their color.
        selfRenderer.material.SetColor("_MaskColor", color);
    }
}
