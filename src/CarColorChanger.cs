/*
 * Paints a car mesh one solid color by writing the same color into four shader color properties of
 * its material.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class CarColorChanger : MonoBehaviour
{
	private MeshRenderer meshRenderer;

	void Awake ()
	{
		meshRenderer = GetComponent<MeshRenderer> ();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetColor (Color color)
	{
		if (meshRenderer == null) {
			return;
		}

		// Accessing material gives this renderer its own material instance, so other cars sharing
		// the material keep their color.
		meshRenderer.material.SetColor ("_RedColor", color);
		meshRenderer.material.SetColor ("_GreenColor", color);
		meshRenderer.material.SetColor ("_BlueColor", color);
		meshRenderer.material.SetColor ("_AlphaColor", color);
    }
}
