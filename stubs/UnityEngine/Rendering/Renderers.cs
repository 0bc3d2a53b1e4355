// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, SpriteRenderer, MeshFilter, Camera, Light, Projector, Animator. Not Unity's code.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        // Materials this renderer cloned for itself (Renderer.material / materials).
        readonly HashSet<Material> owned = new HashSet<Material>();

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])value.Clone(); }

        // The first read gives this renderer its own copy of the shared material; later reads return that copy.
        public Material material
        {
            get => m_Materials.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
            set => sharedMaterials = value;
        }

        Material Own(int i)
        {
            var m = m_Materials[i];
            if (m == null || owned.Contains(m)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            owned.Add(copy);
            return m_Materials[i] = copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    // The code only lists mesh filters; there are no meshes here.
    public sealed class MeshFilter : Component { }

    public enum LightShadows { None, Hard, Soft }

    public sealed class Light : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] float m_Intensity = 1f;
        [SerializeField] LightShadows m_Shadows;
        public Color color { get => m_Color; set => m_Color = value; }
        public float intensity { get => m_Intensity; set => m_Intensity = value; }
        public LightShadows shadows { get => m_Shadows; set => m_Shadows = value; }
    }

    public sealed class Projector : Behaviour
    {
        [SerializeField] Material m_Material;
        public Material material { get => m_Material; set => m_Material = value; }
    }

    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        float[] cullDistances = new float[32];
        bool customProjection;
        Matrix4x4 projection;

        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
        public float farClipPlane { get => m_FarClipPlane; set => m_FarClipPlane = value; }
        public float aspect => (float)Screen.width / Screen.height;
        // Reads give a copy; assigning the array back applies it, as in Unity.
        public float[] layerCullDistances { get => (float[])cullDistances.Clone(); set => cullDistances = (float[])value.Clone(); }

        // The enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var c in Object.FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // A perspective projection (OpenGL convention, as Unity reports it) unless one was assigned.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection) return projection;
                float f = 1f / (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), n = nearClipPlane, fa = farClipPlane;
                var m = new Matrix4x4();
                m[0, 0] = f / aspect; m[1, 1] = f; m[2, 2] = -(fa + n) / (fa - n); m[2, 3] = -2f * fa * n / (fa - n); m[3, 2] = -1f;
                return m;
            }
            set { projection = value; customProjection = true; }
        }
        public void ResetProjectionMatrix() { customProjection = false; }
        // The view always follows the transform here; there is no custom view matrix to drop.
        public void ResetWorldToCameraMatrix() { }

        // Draws nothing; runs the camera's script callbacks in Unity's order.
        public void Render()
        {
            foreach (var name in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                foreach (var b in GetComponents<MonoBehaviour>())
                    if (b.enabled) b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(b, null);
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? v : 0f;
    }
}
