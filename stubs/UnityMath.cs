// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion, Color, Mathf, Random
// and AnimationCurve, with the members the game's scripts and the host use.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    /// <summary>
    /// This struct carries no components, unlike Unity's Quaternion, whose identity is (0, 0, 0, 1)
    /// rather than a default value.
    /// </summary>
    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static float Cos(float f) { return (float)Math.Cos(f); }

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

        public static float Floor(float f) { return (float)Math.Floor(f); }

        public static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>The upper bound is exclusive, as in Unity.</summary>
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }

        /// <summary>
        /// NextDouble stays below 1, so this never returns max, unlike Unity, whose float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)random.NextDouble(); }
    }

    /// <summary>
    /// Only the ease-in-out curve: the Hermite curve between two keys with flat tangents.
    /// </summary>
    public class AnimationCurve
    {
        float startTime, startValue, endTime, endValue;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { startTime = timeStart, startValue = valueStart, endTime = timeEnd, endValue = valueEnd };
        }

        public float Evaluate(float time)
        {
            float t = Mathf.Clamp01((time - startTime) / (endTime - startTime));
            return startValue + (endValue - startValue) * t * t * (3f - 2f * t);
        }
    }
}
