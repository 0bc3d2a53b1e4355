/*
 * Declares only inspector settings, scale and size ranges plus an aspect-ratio flag, with no
 * behaviour of its own.
 */
using UnityEngine;

public class ScaleRandomizer : MonoBehaviour
{
    public Transform container;
    public float minScale = 0.5f;
    public float maxScale = 3.0f;
    public float minSize = 0.5f;
    public float maxSize = 3.0f;
    public bool saveAspectRatio = false;
}
