// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): Graphics, GL, Gizmos, SystemInfo, rendering enums. Not Unity's code.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        OpenGL2 = 0, Direct3D9 = 1, Direct3D11 = 2, PlayStation3 = 3, Null = 4, Xbox360 = 6, OpenGLES2 = 8, OpenGLES3 = 11,
        PlayStationVita = 12, PlayStation4 = 13, XboxOne = 14, PlayStationMobile = 15, Metal = 16, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21
    }
    [System.Flags]
    public enum CopyTextureSupport { None = 0, Basic = 1, Copy3D = 2, DifferentTypes = 4, TextureToRT = 8, RTToTexture = 16 }
}

namespace UnityEngine
{
    public static class Graphics
    {
        // Draws texture into RenderTexture.active over screenRect (in GL's pixel mapping), alpha blended.
        // The texture's top row goes to screenRect.y, as in Unity (so with LoadPixelMatrix(0, w, h, 0) it is upright).
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            var dst = RenderTexture.active;
            if (dst == null || texture == null || texture.w == 0 || texture.h == 0) return;
            var m = GL.Mapping(dst);
            float x0 = (screenRect.x - m.x) / m.width * dst.w, x1 = (screenRect.xMax - m.x) / m.width * dst.w;
            float y0 = (screenRect.y - m.y) / m.height * dst.h, y1 = (screenRect.yMax - m.y) / m.height * dst.h;
            for (int py = Mathf.Max(0, Mathf.CeilToInt(Mathf.Min(y0, y1) - 0.5f)); py < dst.h && py + 0.5f < Mathf.Max(y0, y1); py++)
                for (int px = Mathf.Max(0, Mathf.CeilToInt(Mathf.Min(x0, x1) - 0.5f)); px < dst.w && px + 0.5f < Mathf.Max(x0, x1); px++)
                {
                    float u = (px + 0.5f - x0) / (x1 - x0), v = 1f - (py + 0.5f - y0) / (y1 - y0);
                    // Sampling is always nearest pixel with clamped edges; Unity filters by the
                    // texture's filter mode.
                    Color s = texture.Pixel((int)(u * texture.w), (int)(v * texture.h));
                    Color d = dst.pixels[py * dst.w + px];
                    float a = s.a + d.a * (1f - s.a);
                    dst.pixels[py * dst.w + px] = new Color(s.r * s.a + d.r * (1f - s.a), s.g * s.a + d.g * (1f - s.a), s.b * s.a + d.b * (1f - s.a), a);
                }
        }
    }

    public static class GL
    {
        // The pixel mapping set by LoadPixelMatrix; null maps coordinates to the target's pixels.
        static Rect? mapping;
        static readonly Stack<Rect?> stack = new Stack<Rect?>();
        /// <summary>
        /// Kept, but it has no effect on any drawing here.
        /// </summary>
        public static bool invertCulling { get; set; }

        public static void PushMatrix() { stack.Push(mapping); }
        public static void PopMatrix() { mapping = stack.Count > 0 ? stack.Pop() : null; }
        public static void LoadPixelMatrix() { mapping = null; }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { mapping = new Rect(left, bottom, right - left, top - bottom); }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f)
        {
            var t = RenderTexture.active;
            // Only colour is cleared: there is no depth buffer, so clearDepth and depth are
            // ignored, and with no active RenderTexture nothing happens, where Unity clears the
            // screen.
            if (clearColor && t != null) for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = backgroundColor;
        }

        internal static Rect Mapping(Texture target) => mapping ?? new Rect(0, 0, target.w, target.h);
        static GL() { Host.ResetHooks += () => { mapping = null; stack.Clear(); invertCulling = false; }; }
    }

    // Gizmos draw nothing here; the colour is kept.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        static Gizmos() { Host.ResetHooks += () => color = Color.white; }
    }

    // This machine is headless: no graphics device.
    public static class SystemInfo
    {
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static string graphicsDeviceVersion => "Null Device";
        public static string graphicsDeviceVendor => "";
        public static bool supportsRenderTextures => true;
        public static bool graphicsMultiThreaded => false;
        public static int graphicsShaderLevel => 0;
        public static CopyTextureSupport copyTextureSupport => CopyTextureSupport.None;
        public static int supportedRenderTargetCount => 1;
        public static bool supportsShadows => false;
        public static bool supportsInstancing => false;
    }
}
