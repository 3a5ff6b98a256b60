// Stand-in for Unity's Quaternion (UnityEngine): plain unit-quaternion rotation math, angles in degrees.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>
        /// The rotation as Euler angles in degrees, each in [0, 360), in Unity's convention:
        /// rotate about Z, then about X, then about Y (all about the fixed world axes).
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Entries of the rotation matrix R = Ry * Rx * Rz that pin down the three angles.
                double qx = x, qy = y, qz = z, qw = w;
                double sinX = 2.0 * (qw * qx - qy * qz);   // -R[1,2]
                sinX = Math.Clamp(sinX, -1.0, 1.0);
                double angleX = Math.Asin(sinX);
                double angleY, angleZ;
                if (Math.Abs(sinX) < 0.9999995)
                {
                    angleY = Math.Atan2(2.0 * (qx * qz + qw * qy), 1.0 - 2.0 * (qx * qx + qy * qy)); // R[0,2], R[2,2]
                    angleZ = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz)); // R[1,0], R[1,1]
                }
                else
                {
                    // Gimbal lock (X at +-90 degrees): Y and Z turn about the same axis, so put it all in Y.
                    angleZ = 0.0;
                    angleY = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz)); // -R[2,0], R[0,0]
                }
                return new Vector3(WrapDegrees(angleX), WrapDegrees(angleY), WrapDegrees(angleZ));
            }
        }

        private static float WrapDegrees(double radians)
        {
            double degrees = radians * (180.0 / Math.PI) % 360.0;
            if (degrees < 0.0)
                degrees += 360.0;
            float result = (float)degrees;
            return result >= 360f ? 0f : result;
        }

        /// <summary>Rotation by z degrees about Z, then x about X, then y about Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion aboutX = AxisRotation(x, 1.0, 0.0, 0.0);
            Quaternion aboutY = AxisRotation(y, 0.0, 1.0, 0.0);
            Quaternion aboutZ = AxisRotation(z, 0.0, 0.0, 1.0);
            return aboutY * aboutX * aboutZ;
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>Rotation by angle degrees about axis (which need not be of unit length).</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double ax = axis.x, ay = axis.y, az = axis.z;
            double length = Math.Sqrt(ax * ax + ay * ay + az * az);
            if (length < 1e-9)
                return identity;
            return AxisRotation(angle, ax / length, ay / length, az / length);
        }

        private static Quaternion AxisRotation(double degrees, double ux, double uy, double uz)
        {
            double half = degrees * (Math.PI / 180.0) * 0.5;
            double s = Math.Sin(half);
            return new Quaternion((float)(ux * s), (float)(uy * s), (float)(uz * s), (float)Math.Cos(half));
        }

        /// <summary>
        /// The rotation that turns the Z axis to forward and the Y axis as close to up as possible.
        /// A zero forward gives identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fLength = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fLength < 1e-9)
                return identity;
            fx /= fLength; fy /= fLength; fz /= fLength;

            // right = up x forward
            double rx = up.y * fz - up.z * fy;
            double ry = up.z * fx - up.x * fz;
            double rz = up.x * fy - up.y * fx;
            double rLength = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rLength < 1e-9)
            {
                // up is parallel to forward (or zero): use any axis perpendicular to forward instead.
                double px = 0.0, py = 1.0, pz = 0.0;
                if (Math.Abs(fy) > 0.9) { px = 1.0; py = 0.0; }
                rx = py * fz - pz * fy;
                ry = pz * fx - px * fz;
                rz = px * fy - py * fx;
                rLength = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            }
            rx /= rLength; ry /= rLength; rz /= rLength;

            // true up = forward x right
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;

            // Matrix with columns (right, up, forward) to quaternion.
            double m00 = rx, m01 = ux, m02 = fx;
            double m10 = ry, m11 = uy, m12 = fy;
            double m20 = rz, m21 = uz, m22 = fz;
            double trace = m00 + m11 + m22;
            double qx, qy, qz, qw;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0; // 4w
                qw = 0.25 * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0; // 4x
                qw = (m21 - m12) / s;
                qx = 0.25 * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0; // 4y
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25 * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0; // 4z
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25 * s;
            }
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
        }

        /// <summary>The rotation b followed by the rotation a (Hamilton product).</summary>
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        /// <summary>The vector v rotated by q.</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + w*t + (q.xyz x t), with t = 2 * (q.xyz x v)
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
    }
}
