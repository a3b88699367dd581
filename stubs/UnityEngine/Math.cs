// Stand-in for the Unity engine: vectors, rotations, colours and the math helpers the scripts call.
using System;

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
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        // Turns the direction of a toward b by the fraction t of the angle between them, while the
        // length goes from a's to b's.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            Vector3 from = a.normalized, to = b.normalized;
            float cos = Math.Clamp(Dot(from, to), -1, 1);
            Vector3 across = (to - from * cos).normalized;
            if (lengthA < 1e-5f || lengthB < 1e-5f || across.magnitude == 0)
                return Lerp(a, b, t);
            double angle = Math.Acos(cos) * t;
            return (from * (float)Math.Cos(angle) + across * (float)Math.Sin(angle)) * Mathf.Lerp(lengthA, lengthB, t);
        }

        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            return new Vector3(
                Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
                Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
                Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees about z, then x, then y.
        public static Quaternion Euler(Vector3 euler)
        {
            double hx = euler.x * Math.PI / 360, hy = euler.y * Math.PI / 360, hz = euler.z * Math.PI / 360;
            double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion(
                (float)(sx * cy * cz + cx * sy * sz),
                (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz),
                (float)(cx * cy * cz + sx * sy * sz));
        }

        // The angles that Euler turns back into this rotation, each in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                double sinX = Math.Clamp(-2 * (y * z - w * x), -1, 1);
                double ax = Math.Asin(sinX);
                double ay = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double az = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        private static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);

        public static int Max(int a, int b) => Math.Max(a, b);

        public static int Max(params int[] values) => values.Length == 0 ? 0 : System.Linq.Enumerable.Max(values);

        // A critically damped spring toward target, reaching it in about smoothTime seconds; it
        // never overshoots.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            float omega = 2 / Math.Max(0.0001f, smoothTime);
            // This uses the exact exponential, where Unity uses a polynomial approximation of it,
            // so values drift slightly from Unity's over many frames.
            float decay = (float)Math.Exp(-omega * dt);
            float offset = current - target;
            float change = (currentVelocity + omega * offset) * dt;
            float result = target + (offset + change) * decay;
            currentVelocity = (currentVelocity - omega * change) * decay;
            if ((target - current > 0) == (result > target))
            {
                result = target;
                currentVelocity = 0;
            }
            return result;
        }

        // As SmoothDamp, taking the short way around the circle.
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float delta = ((target - current) % 360 + 540) % 360 - 180;
            return SmoothDamp(current, current + delta, ref currentVelocity, smoothTime);
        }

        // Smooth gradient noise in 0..1 over the plane, the same for the same point.
        public static float PerlinNoise(float x, float y)
        {
            // Gradients come from a hash of the cell rather than Unity's own noise, so the value
            // for a given point differs from Unity's, though it stays smooth and within 0..1.
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float dx = x - x0, dy = y - y0;
            float u = Fade(dx), v = Fade(dy);
            float bottom = Mix(Gradient(x0, y0, dx, dy), Gradient(x0 + 1, y0, dx - 1, dy), u);
            float top = Mix(Gradient(x0, y0 + 1, dx, dy - 1), Gradient(x0 + 1, y0 + 1, dx - 1, dy - 1), u);
            return Clamp01(0.5f + Mix(bottom, top, v) * (float)Math.Sqrt(0.5));
        }

        private static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);

        private static float Mix(float a, float b, float t) => a + (b - a) * t;

        private static float Gradient(int cellX, int cellY, float dx, float dy)
        {
            uint hash = unchecked((uint)(cellX * 73856093) ^ (uint)(cellY * 19349663));
            hash = unchecked((hash ^ (hash >> 13)) * 0x5bd1e995);
            hash ^= hash >> 15;
            double angle = hash * (2 * Math.PI / uint.MaxValue);
            return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // The maximum is left out.
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);

        /// <summary>
        /// NextDouble stays below 1, so the maximum is reached only through float rounding, while
        /// Unity's float Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
    }
}
