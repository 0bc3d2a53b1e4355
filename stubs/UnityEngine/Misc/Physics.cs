// Stand-in for the Unity engine (UnityEngine): Rigidbody, Collider, Collision, LayerMask. There is no physics engine: values are kept. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_FreezeRotation;
        Vector3 velocityValue, angularVelocityValue;

        public float mass { get => m_Mass; set => m_Mass = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public bool freezeRotation { get => m_FreezeRotation; set => m_FreezeRotation = value; }
        public Vector3 velocity { get => velocityValue; set => velocityValue = value; }
        public Vector3 angularVelocity { get => angularVelocityValue; set => angularVelocityValue = value; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public sealed class BoxCollider : Collider { }

    // Built by the host and sent with OnCollisionEnter/Stay/Exit.
    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity) { this.collider = collider; this.relativeVelocity = relativeVelocity; }
        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        // The object hit: its rigidbody's when it has one, as in Unity.
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider != null ? collider.gameObject : null;
        public Transform transform => gameObject != null ? gameObject.transform : null;
    }

    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Unity's built-in layers; any other name asked for gets a free user layer (8..31) on first use.
        static readonly Dictionary<int, string> layers = new Dictionary<int, string>
            { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };

        public static string LayerToName(int layer) => layers.TryGetValue(layer, out var n) ? n : string.Empty;
        public static int NameToLayer(string layerName)
        {
            foreach (var kv in layers) if (kv.Value == layerName) return kv.Key;
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 8; i < 32; i++) if (!layers.ContainsKey(i)) { layers[i] = layerName; return i; }
            return -1;
        }
    }
}
