// Stand-in for Unity (not Unity's code): vectors, colours and random numbers.
using System;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z);

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        // Ends exactly on the target once it is within reach.
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// identity here is a fieldless default, unlike Unity's, which is the rotation (0, 0, 0,
        /// 1).
        /// </summary>
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max excluded
        public static int Range(int min, int max) => random.Next(min, max);

        // max included
        public static float Range(float min, float max) => min + (max - min) * random.Next(int.MaxValue) / (int.MaxValue - 1f);
    }
}
