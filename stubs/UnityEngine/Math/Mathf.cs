// Stand-in for the Unity engine (UnityEngine): Mathf. Not Unity's code.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float MoveTowards(float cur, float target, float maxDelta) =>
            Abs(target - cur) <= maxDelta ? target : cur + (target > cur ? maxDelta : -maxDelta);

        // Critically damped spring towards target (exact solution over one frame); smoothTime ~ time to reach it.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            // Unity approximates this exponential with a polynomial, clamps the step by a maxSpeed
            // argument and stops overshooting the target; this stub does none of these, so results
            // can differ slightly.
            float w = 2f / Max(0.0001f, smoothTime), dt = Time.deltaTime, x0 = current - target, e = (float)Math.Exp(-w * dt);
            float c = currentVelocity + w * x0;
            currentVelocity = (currentVelocity - w * c * dt) * e;
            return target + (x0 + c * dt) * e;
        }
    }
}
