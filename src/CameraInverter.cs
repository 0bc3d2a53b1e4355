using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraInverter : MonoBehaviour
{
    private Matrix4x4 baseMat;
    private Camera cam;

    public Vector3 invertVector = new Vector3(-1.0f, 1.0f, 1.0f);

    // Use this for initialization
    void Start()
    {
        cam = GetComponent<Camera>();
        baseMat = cam.projectionMatrix;
    }

    /// <summary>
    /// Rebuilds the projection from the matrix captured at start, scaled by invertVector. The
    /// default (-1, 1, 1) mirrors the image horizontally.
    /// </summary>
    void OnPreCull()
    {
        cam.ResetWorldToCameraMatrix();
        cam.ResetProjectionMatrix();
        cam.projectionMatrix = baseMat * Matrix4x4.Scale(invertVector);
    }

    // when the mirror reflection should be rendered, invert the culling.
    void OnPreRender()
    {
        // Mirroring reverses triangle winding, so culling is inverted to stop front faces from
        // being culled.
        GL.invertCulling = true;
    }

    // after the mirror is rendered, return to regular culling.
    void OnPostRender()
    {
        GL.invertCulling = false;
    }
}
