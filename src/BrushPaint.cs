using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Paints the chosen brush onto a car's decals. Setting Target swaps each decal texture (the
/// CarTuningController's decalTextureNames on the CarPainter renderers' shared materials) for a
/// RenderTexture holding the same picture, which CarTuningController.ReadDecalState reads back.
/// A null target ends painting.
/// </summary>
public class BrushPaint : MonoBehaviour
{
    /// <summary>
    /// Side of the decal RenderTexture when the material has no texture in that slot.
    /// </summary>
    private const int DEFAULT_DECAL_SIZE = 256;

    public Texture2D[] brush = new Texture2D[0];

    private int brushIndex = -1;
    private GameObject target;
    private List<DecalSlot> slots = new List<DecalSlot>();

    private class DecalSlot
    {
        public Material material;
        public string textureName;
        public Texture original;
        public RenderTexture canvas;
    }

    public GameObject Target
    {
        get { return target; }
        set
        {
            EndPainting();
            target = value;
            if (target != null)
                BeginPainting();
        }
    }

    public void SetBrush(int index)
    {
        brushIndex = index;
    }

    /// <summary>
    /// There is no raycast onto the car: the pressed point, normalised to the screen, is taken as
    /// the same point of every decal texture, and the brush is drawn there at its own size.
    /// </summary>
    void Update()
    {
        if (slots.Count == 0 || brush == null || brushIndex < 0 || brushIndex >= brush.Length || !Input.GetMouseButton(0))
            return;

        Texture2D b = brush[brushIndex];
        float u = Input.mousePosition.x / Screen.width;
        // Pixel rects run from the top, screen positions from the bottom.
        float v = 1f - Input.mousePosition.y / Screen.height;
        foreach (DecalSlot slot in slots)
        {
            RenderTexture rt = slot.canvas;
            Draw(rt, b, new Rect(u * rt.width - b.width / 2f, v * rt.height - b.height / 2f, b.width, b.height), false);
        }
    }

    void BeginPainting()
    {
        CarTuningController tuning = target.GetComponent<CarTuningController>();
        foreach (Renderer r in target.GetComponent<CarPainter>().renderers)
        {
            Material m = r.sharedMaterial;
            foreach (string textureName in tuning.decalTextureNames)
            {
                // Renderers sharing a material share its decal canvas.
                if (slots.Exists(s => s.material == m && s.textureName == textureName))
                    continue;

                Texture current = m.GetTexture(textureName);
                RenderTexture rt = new RenderTexture(current ? current.width : DEFAULT_DECAL_SIZE, current ? current.height : DEFAULT_DECAL_SIZE, 0);
                Draw(rt, current, new Rect(0, 0, rt.width, rt.height), true);
                m.SetTexture(textureName, rt);
                slots.Add(new DecalSlot { material = m, textureName = textureName, original = current, canvas = rt });
            }
        }
    }

    /// <summary>
    /// A slot that still shows its canvas was not applied, so its old texture comes back; applied
    /// decals have already replaced the canvas with their own textures.
    /// </summary>
    void EndPainting()
    {
        foreach (DecalSlot slot in slots)
        {
            if (slot.material.GetTexture(slot.textureName) == slot.canvas)
                slot.material.SetTexture(slot.textureName, slot.original);
            Destroy(slot.canvas);
        }
        slots.Clear();
    }

    /// <summary>
    /// Draws into rt in pixel coordinates with y from the top, as GUI rects are.
    /// </summary>
    static void Draw(RenderTexture rt, Texture texture, Rect rect, bool clear)
    {
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = rt;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, rt.width, rt.height, 0);
        if (clear)
            GL.Clear(true, true, Color.clear);
        if (texture)
            Graphics.DrawTexture(rect, texture);
        GL.PopMatrix();
        RenderTexture.active = previous;
    }
}
