// Stand-in for the Unity engine (UnityEngine): Shader, Material (named properties kept in dictionaries). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader() { }
        // Any name is found: there are no shader files, the name is what the code compares.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Shader shaderValue;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        // Blank placeholder for missing art.
        Material() : this(Shader.Find("Standard")) { }
        public Material(Shader shader) { shaderValue = shader; }
        public Material(Material source) { name = source.name; shaderValue = source.shaderValue; CopyPropertiesFromMaterial(source); }

        public Shader shader { get => shaderValue; set => shaderValue = value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default(Color);
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var v) ? v : Vector2.zero;

        // Copies every property (not the shader), as Unity does.
        public void CopyPropertiesFromMaterial(Material m)
        {
            colors = new Dictionary<string, Color>(m.colors);
            textures = new Dictionary<string, Texture>(m.textures);
            offsets = new Dictionary<string, Vector2>(m.offsets);
        }

        internal override Object CloneAsset() => new Material(this);
    }
}
