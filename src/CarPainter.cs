/*
 * Paints the materialIndex slot of each listed renderer, either from a ColorState's material and
 * color or from a plain color. SetMaterialColor chooses which properties to set by shader name, so
 * mask shaders get their mask colors set.
 */
using UnityEngine;

public class CarPainter : MonoBehaviour {
    public bool
        useClone;
    public int
        materialIndex;

    [Space]
    public Renderer[]
        renderers = new Renderer[] { };

    public void SetColor(CarTuningController.ColorState c) {
        // With useClone, a copy of the ColorState material is colored, which leaves that source
        // material unchanged; the copy is destroyed once its properties are copied.
        Material m = useClone ? Instantiate(c.material) : c.material;
        SetMaterialColor(m, c.color);
        foreach (var r in renderers) r.materials[materialIndex].CopyPropertiesFromMaterial(m);
        if (useClone) Destroy(m);
    }

    public void SetColor(Color color) {
        foreach (var r in renderers) {
            // With useClone the renderer's own instance of the slot is painted; otherwise the shared
            // material is changed for every user of it.
            Material m = useClone ? r.materials[materialIndex] : r.sharedMaterials[materialIndex];
            SetMaterialColor(m, color);
            r.materials[materialIndex].CopyPropertiesFromMaterial(m);
        }
    }

    void SetMaterialColor(Material m, Color c) {
        switch (m.shader.name) {
            case "OG/MaskedStandart(Specular setup)":
            case "Custom/CustomStandard (Specular setup)":
                m.SetColor("_MaskColor", c);
                break;
            case "ColorMask/Standard":
            case "ColorMask/Standard (Specular setup)":
                m.SetColor("_RedColor", c);
                m.SetColor("_BlueColor", c);
                m.SetColor("_GreenColor", c);
                m.SetColor("_AlphaColor", c);
                break;
            // Any other shader falls back to Material.color, its main color property.
            default: m.color = c; break;
        }
    }
}
