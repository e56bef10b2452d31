// Stand-in for the Unity engine: vectors, rotations, colours, layers, random numbers and time,
// with System.Numerics doing the rotation math.
using System;
using System.Collections.Generic;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        /// <summary>
        /// Any index other than 0 or 1 gives z here, while Unity throws an IndexOutOfRangeException
        /// for an index outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) => vector - planeNormal * (Dot(vector, planeNormal) / Dot(planeNormal, planeNormal));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";

        internal Numerics.Vector3 Numeric => new Numerics.Vector3(x, y, z);
        internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal Numerics.Quaternion q;

        private Quaternion(Numerics.Quaternion nQ) => q = nQ;

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        // Turns z degrees about z, then x about x, then y about y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(
            Turn(Numerics.Vector3.UnitY, y) * Turn(Numerics.Vector3.UnitX, x) * Turn(Numerics.Vector3.UnitZ, z));

        private static Numerics.Quaternion Turn(Numerics.Vector3 axis, float degrees) =>
            Numerics.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180);

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        private static float Degrees(float radians)
        {
            // Each angle is rounded to four decimal places, which Unity does not do, so tiny float
            // errors vanish from the result.
            float degrees = MathF.Round(radians * 180 / MathF.PI, 4) % 360;
            return degrees < 0 ? degrees + 360 : degrees + 0f;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = 2 * MathF.Acos(Math.Min(1, MathF.Abs(Numerics.Quaternion.Dot(from.q, to.q)))) * 180 / MathF.PI;
            if (angle <= maxDegreesDelta)
                return to;
            return new Quaternion(Numerics.Quaternion.Slerp(from.q, to.q, maxDegreesDelta / angle));
        }

        internal Quaternion Inverse() => new Quaternion(Numerics.Quaternion.Inverse(q));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => Vector3.From(Numerics.Vector3.Transform(v.Numeric, a.q));
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Log10(float f) => MathF.Log10(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public record struct Color(float r, float g, float b, float a = 1);

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Ground", 8 }, { "Interactable", 9 }, { "OverlayCam", 10 }
        };

        public int value;

        /// <summary>
        /// A name missing from the table throws a KeyNotFoundException here, while Unity returns
        /// -1.
        /// </summary>
        public static int NameToLayer(string layerName) => layers[layerName];

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
                mask |= 1 << layers[layerName];
            return mask;
        }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble stays below 1, so the maximum is never returned, while Unity documents the
        /// float maximum as inclusive.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
