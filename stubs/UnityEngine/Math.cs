/*
 * Stand-in for the Unity engine (UnityEngine): vectors, quaternions (Euler angles in degrees,
 * applied Z, then X, then Y), Mathf, Color and Random, with the members that the scripts call.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Plain structs that do the engine's vector, rotation, colour and random-number arithmetic in
    /// float fields, with double precision inside trigonometry. Quaternions are built from axis
    /// turns or look directions, and then combined, blended and applied to vectors. The random
    /// generator is one shared static instance, so every call to Random.Range, from any script,
    /// moves the same sequence on.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 one { get { return new Vector2(1, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        /// <summary>
        /// Internal here, like Cross, Scale, Quaternion.AngleAxis and Quaternion.Inverse, although
        /// all of them are public in Unity, so scripts compiled against this stub can't call them.
        /// </summary>
        internal static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        /// <summary>The angle between the two directions, in degrees.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float m = from.magnitude * to.magnitude;
            if (m < 1e-15f)
                return 0;
            return (float)(Math.Acos(Math.Clamp(Dot(from, to) / m, -1f, 1f)) * 180 / Math.PI);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        // Unity's tolerance: two vectors are equal when they lie closer than 1e-5.
        public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 9.99999944E-11f; }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }

        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Quaternion
    {
        private const double Degrees = 180 / Math.PI;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle / Degrees / 2;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        /// <summary>Turns z degrees about the z axis, then x about the x axis, then y about the y axis.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // The rotation matrix's entries that the Z-X-Y order leaves readable.
                float m12 = 2 * (y * z - w * x);
                if (Math.Abs(m12) > 0.99999f)
                {
                    float m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
                    return Wrapped(Math.Sign(-m12) * 90, Math.Atan2(-m20, m00) * Degrees, 0);
                }
                return Wrapped(Math.Asin(-m12) * Degrees,
                    Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)) * Degrees,
                    Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)) * Degrees);
            }
        }

        private static Vector3 Wrapped(double x, double y, double z)
        {
            return new Vector3((float)((x + 360) % 360), (float)((y + 360) % 360), (float)((z + 360) % 360));
        }

        /// <summary>The rotation whose z axis looks along forward and whose y axis is nearest to up.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized;
            if (f == Vector3.zero)
                return identity;
            Vector3 r = Vector3.Cross(up, f).normalized;
            if (r == Vector3.zero)
                r = Vector3.Cross(Vector3.forward, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            double trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1) * 2;
                return new Quaternion((float)((u.z - f.y) / s), (float)((f.x - r.z) / s), (float)((r.y - u.x) / s), (float)(s / 4));
            }
            if (r.x > u.y && r.x > f.z)
            {
                double s = Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion((float)(s / 4), (float)((u.x + r.y) / s), (float)((f.x + r.z) / s), (float)((u.z - f.y) / s));
            }
            if (u.y > f.z)
            {
                double s = Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((float)((u.x + r.y) / s), (float)(s / 4), (float)((f.y + u.z) / s), (float)((f.x - r.z) / s));
            }
            double t = Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((float)((f.x + r.z) / t), (float)((f.y + u.z) / t), (float)(t / 4), (float)((r.y - u.x) / t));
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        private static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        /// <summary>Blends along the shorter way and normalizes; t is clamped to 0..1.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float sign = Dot(a, b) < 0 ? -1 : 1;
            var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float m = (float)Math.Sqrt(Dot(q, q));
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        /// <summary>Turns at an even rate along the shorter way; t is clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            double cos = Dot(a, b);
            float sign = cos < 0 ? -1 : 1;
            cos = Math.Abs(cos);
            if (cos > 0.9995)
                return Lerp(a, b, t);
            double angle = Math.Acos(cos);
            float wa = (float)(Math.Sin((1 - t) * angle) / Math.Sin(angle));
            float wb = sign * (float)(Math.Sin(t * angle) / Math.Sin(angle));
            return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    /// <summary>
    /// Holds only Abs, where Unity's Mathf has many more members; a script calling any other member
    /// will not compile against this stub.
    /// </summary>
    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    /// <summary>A seeded generator, so that a run repeats exactly.</summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random(31);

        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (generator.Next(0, 16777217) / 16777216f);
        }
    }
}
