/*
 * Base for marker components naming a MeshRenderer and one material slot.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class RendererHolder : MonoBehaviour
{
    /// <summary>
    /// Looked up on every access.
    /// </summary>
    public MeshRenderer Renderer { get { return GetComponent<MeshRenderer>(); } }
    public int materialIndex = 0;
}
