// Stand-in for the Unity engine (UnityEngine): Rect, Matrix4x4. Not Unity's code.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMax => x + width;
        public float yMax => y + height;
        public Vector2 size => new Vector2(width, height);
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
        public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
    }

    [Serializable]
    public struct Matrix4x4
    {
        // Row-major values: m[row * 4 + col].
        float[] m;
        /// <summary>
        /// The indexer does not check row and column on their own, so [0, 5] reads element [1, 1]
        /// in this stub, while Unity throws IndexOutOfRangeException.
        /// </summary>
        float[] M => m ?? (m = new float[16]);
        // Copy on write keeps value semantics.
        public float this[int row, int col] { get => M[row * 4 + col]; set { var a = (float[])M.Clone(); a[row * 4 + col] = value; m = a; } }
        public static Matrix4x4 identity { get { var r = new Matrix4x4(); for (int i = 0; i < 4; i++) r[i, i] = 1f; return r; } }
        public static Matrix4x4 Scale(Vector3 v) { var r = identity; r[0, 0] = v.x; r[1, 1] = v.y; r[2, 2] = v.z; return r; }
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new Matrix4x4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    float s = 0f;
                    for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }
    }
}
