// Stand-in for the Unity engine's maths types (Vector2, Vector3, Quaternion, Mathf, Random): the members
// the game calls, with the engine's conventions (degrees, Euler order z then x then y, float
// Random.Range bounds inclusive and the int upper bound excluded).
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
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

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, new Vector3(0f, 1f, 0f)) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, new Vector3(0f, 0f, 1f));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        // The angles that Euler turns back into this rotation, each from 0 to 360.
        public Vector3 eulerAngles => new Vector3(
            Degrees(System.Math.Asin(System.Math.Clamp(2f * (w * x - y * z), -1f, 1f))),
            Degrees(System.Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
            Degrees(System.Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));

        private static float Degrees(double radians) => ((float)radians * Mathf.Rad2Deg + 360f) % 360f;

        /// <summary>
        /// Internal here, where Unity's Quaternion.AngleAxis is public to the game.
        /// </summary>
        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float length = Vector3.Distance(axis, Vector3.zero), half = angle * Mathf.Deg2Rad / 2f, s = Mathf.Sin(half) / length;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0f) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Internal here, where Unity's Mathf.Deg2Rad is public.
        /// </summary>
        internal const float Deg2Rad = (float)System.Math.PI / 180f;
        public const float Rad2Deg = 180f / (float)System.Math.PI;
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float Cos(float f) => (float)System.Math.Cos(f);
        public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        // The engine rounds halves to the even number.
        public static float Round(float f) => (float)System.Math.Round(f);
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)(source.Next() / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? source.Next(minInclusive, maxExclusive) : minInclusive;
    }
}
