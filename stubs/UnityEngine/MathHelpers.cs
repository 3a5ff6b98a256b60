// Stand-in for Unity's Mathf, Random, Ray2D and Ray (UnityEngine): float math helpers, a seedable
// random source and simple rays.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        /// <summary>Sine of an angle in radians.</summary>
        public static float Sin(float radians) => (float)Math.Sin(radians);

        /// <summary>Cosine of an angle in radians.</summary>
        public static float Cos(float radians) => (float)Math.Cos(radians);

        /// <summary>Angle in radians of the point (x, y), in -PI..PI.</summary>
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        public static float Abs(float value) => Math.Abs(value);

        public static float Min(float a, float b) => a < b ? a : b;

        public static float Max(float a, float b) => a > b ? a : b;
    }

    /// <summary>
    /// Unity's static random source. All draws come from one shared System.Random; call InitState to
    /// make a run repeatable.
    /// </summary>
    public static class Random
    {
        private static System.Random source = new System.Random();

        /// <summary>Restarts the shared random source from the given seed.</summary>
        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        /// <summary>A whole number in [minInclusive, maxExclusive); minInclusive when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
                return minInclusive;
            return source.Next(minInclusive, maxExclusive);
        }

        /// <summary>A number between min and max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            float result = min + (max - min) * value;
            // Guard against float rounding stepping just outside the range.
            float low = Math.Min(min, max);
            float high = Math.Max(min, max);
            return Math.Clamp(result, low, high);
        }

        /// <summary>A number in [0, 1], both ends included.</summary>
        public static float value => (float)(source.Next() / (double)(int.MaxValue - 1));

        /// <summary>A point spread evenly over the disc of radius 1.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                // Square root of the radius draw keeps the density even over the area.
                double radius = Math.Sqrt(source.NextDouble());
                double angle = source.NextDouble() * 2.0 * Math.PI;
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }

        /// <summary>A point spread evenly over the ball of radius 1.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                // Uniform direction (even height on the sphere and even longitude), then a cube root
                // of the radius draw to keep the density even over the volume.
                double height = 2.0 * source.NextDouble() - 1.0;
                double angle = source.NextDouble() * 2.0 * Math.PI;
                double ring = Math.Sqrt(Math.Max(0.0, 1.0 - height * height));
                double radius = Math.Cbrt(source.NextDouble());
                return new Vector3(
                    (float)(radius * ring * Math.Cos(angle)),
                    (float)(radius * ring * Math.Sin(angle)),
                    (float)(radius * height));
            }
        }
    }

    /// <summary>A half-line in 2D: an origin and a unit direction.</summary>
    public struct Ray2D
    {
        private readonly Vector2 _origin;
        private readonly Vector2 _direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        /// <summary>The point distance units along the ray.</summary>
        public Vector2 GetPoint(float distance) => _origin + _direction * distance;
    }

    /// <summary>A half-line in 3D: an origin and a unit direction.</summary>
    public struct Ray
    {
        private readonly Vector3 _origin;
        private readonly Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        /// <summary>The point distance units along the ray.</summary>
        public Vector3 GetPoint(float distance) => _origin + _direction * distance;
    }
}
