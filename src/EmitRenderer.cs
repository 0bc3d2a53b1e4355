/*
 * Returns one MeshRenderer material by index, either the shared asset or this renderer's own
 * instanced copy.
 */
using UnityEngine;
[RequireComponent(typeof(MeshRenderer))]
public class EmitRenderer : MonoBehaviour
{
	public int materialIndex;
	public bool useSharedMaterial;

	public Material material
	{
		get
		{
			Renderer self = GetComponent<MeshRenderer>();
			return useSharedMaterial ? self.sharedMaterials [materialIndex] : self.materials[materialIndex];
		}
	}
}
