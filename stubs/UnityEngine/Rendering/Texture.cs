// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D, RenderTexture, Cubemap, Sprite; pixels are kept. Not Unity's code.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        // Pixels bottom row first, as Unity indexes them.
        internal Color[] pixels = new Color[0];
        internal int w, h;
        protected Texture() { }
        public int width => w;
        public int height => h;

        internal void Allocate(int width, int height, Color fill)
        {
            w = width; h = height;
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = fill;
        }
        internal Color Pixel(int x, int y) =>
            w == 0 || h == 0 ? default(Color) : pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
        internal override Object CloneAsset() { var t = (Texture)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
    }

    public class Texture2D : Texture
    {
        // Blank placeholder for missing art: small and white.
        Texture2D() : this(4, 4) { for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white; }
        // Unity leaves new pixels undefined; here they are transparent black.
        public Texture2D(int width, int height) { Allocate(width, height, default(Color)); }

        /// <summary>
        /// Out-of-range coordinates are always clamped here; Unity clamps or repeats them by the
        /// texture's wrapMode.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixel(x, y);
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height"); colors.CopyTo(pixels, 0); }
        // Pixels are kept in memory only, so there is nothing to upload.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Copies from RenderTexture.active (source in its pixels) to (destX, destY) here.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var src = RenderTexture.active;
            // With no active RenderTexture Unity reads from the screen; here it logs an error and
            // copies nothing.
            if (src == null) { Debug.LogError("ReadPixels: no active RenderTexture (the screen has no pixels here)"); return; }
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (sx < src.w && sy < src.h) SetPixel(destX + x, destY + y, src.pixels[sy * src.w + sx]);
                }
        }

        // A real PNG (8-bit RGBA, rows top first).
        public byte[] EncodeToPNG()
        {
            var raw = new byte[h * (w * 4 + 1)];
            int p = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[p++] = 0;
                for (int x = 0; x < w; x++) { Color32 c = pixels[y * w + x]; raw[p++] = c.r; raw[p++] = c.g; raw[p++] = c.b; raw[p++] = c.a; }
            }
            var ms = new MemoryStream();
            ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var hdr = new byte[13];
            Be(hdr, 0, (uint)w); Be(hdr, 4, (uint)h); hdr[8] = 8; hdr[9] = 6;
            Chunk(ms, "IHDR", hdr);
            var z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x9C);
            using (var d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
            var ad = new byte[4]; Be(ad, 0, (b << 16) | a); z.Write(ad, 0, 4);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        // Reads PNGs as EncodeToPNG writes them (8-bit RGBA, no row filters); resizes the texture to the image.
        public bool LoadImage(byte[] data)
        {
            // JPG data and PNGs in other layouts return false here, though Unity's LoadImage reads
            // them.
            if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
            int iw = 0, ih = 0;
            var idat = new MemoryStream();
            for (int p = 8; p + 8 <= data.Length;)
            {
                int len = (int)Ue(data, p); string type = Encoding.ASCII.GetString(data, p + 4, 4);
                if (type == "IHDR")
                {
                    iw = (int)Ue(data, p + 8); ih = (int)Ue(data, p + 12);
                    if (data[p + 16] != 8 || data[p + 17] != 6 || data[p + 20] != 0) return false;
                }
                else if (type == "IDAT") idat.Write(data, p + 8, len);
                p += 12 + len;
            }
            if (iw == 0 || idat.Length < 2) return false;
            int stride = iw * 4 + 1;
            var raw = new byte[ih * stride];
            using (var d = new DeflateStream(new MemoryStream(idat.ToArray(), 2, (int)idat.Length - 2), CompressionMode.Decompress))
                for (int n = 0, r; n < raw.Length; n += r) if ((r = d.Read(raw, n, raw.Length - n)) == 0) return false;
            Allocate(iw, ih, default(Color));
            for (int row = 0; row < ih; row++)
            {
                // Unity does not reject PNGs that use row filters; here any filtered row returns
                // false after the texture has already been resized.
                if (raw[row * stride] != 0) return false;
                for (int x = 0, i = row * stride + 1; x < iw; x++, i += 4)
                    pixels[(ih - 1 - row) * iw + x] = new Color32(raw[i], raw[i + 1], raw[i + 2], raw[i + 3]);
            }
            return true;
        }

        static void Be(byte[] a, int o, uint v) { a[o] = (byte)(v >> 24); a[o + 1] = (byte)(v >> 16); a[o + 2] = (byte)(v >> 8); a[o + 3] = (byte)v; }
        static uint Ue(byte[] a, int o) => (uint)(a[o] << 24 | a[o + 1] << 16 | a[o + 2] << 8 | a[o + 3]);
        static void Chunk(Stream s, string type, byte[] body)
        {
            var t = Encoding.ASCII.GetBytes(type);
            var n = new byte[4]; Be(n, 0, (uint)body.Length); s.Write(n, 0, 4);
            s.Write(t, 0, 4); s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte v in t) crc = Crc(crc, v);
            foreach (byte v in body) crc = Crc(crc, v);
            Be(n, 0, ~crc); s.Write(n, 0, 4);
        }
        static uint Crc(uint c, byte v) { c ^= v; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; return c; }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture activeTexture;
        // No depth buffer is kept.
        public RenderTexture(int width, int height, int depth) { Allocate(width, height, default(Color)); }
        public static RenderTexture active { get => activeTexture; set => activeTexture = value; }

        static RenderTexture() { Host.ResetHooks += () => activeTexture = null; }
    }

    public sealed class Cubemap : Texture
    {
        Cubemap() { Allocate(4, 4, Color.white); }
    }

    public sealed class Sprite : Object
    {
        // Blank placeholder for missing art.
        Sprite() : this((Texture2D)Activator.CreateInstance(typeof(Texture2D), true), new Rect(0, 0, 4, 4), new Vector2(2, 2)) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivot) { this.texture = texture; this.rect = rect; this.pivot = pivot; }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        // pivot is given relative to the rect (0..1) and kept in pixels, as Unity reports it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite(texture, rect, new Vector2(pivot.x * rect.width, pivot.y * rect.height));
    }
}
