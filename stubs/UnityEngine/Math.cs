// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Matrix4x4, Color, Mathf, Random):
// not Unity. Only the members that the game's scripts call, with real math in the engine's
// conventions: left-handed, degrees for quaternion angles, radians for Vector3.RotateTowards.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public const float kEpsilon = 1E-05f;
        public float x;
        public float y;

        public Vector2(float p_x, float p_y)
        {
            x = p_x;
            y = p_y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public void Set(float p_x, float p_y)
        {
            x = p_x;
            y = p_y;
        }

        public void Normalize()
        {
            float length = magnitude;
            this = length > kEpsilon ? this / length : zero;
        }

        public static float Distance(Vector2 p_a, Vector2 p_b) { return (p_a - p_b).magnitude; }
        public static Vector2 Scale(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x * p_b.x, p_a.y * p_b.y); }

        public static Vector2 operator +(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x + p_b.x, p_a.y + p_b.y); }
        public static Vector2 operator -(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x - p_b.x, p_a.y - p_b.y); }
        public static Vector2 operator *(Vector2 p_a, float p_d) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
        public static Vector2 operator /(Vector2 p_a, float p_d) { return new Vector2(p_a.x / p_d, p_a.y / p_d); }
        public static bool operator ==(Vector2 p_a, Vector2 p_b) { return (p_a - p_b).magnitude < kEpsilon; }
        public static bool operator !=(Vector2 p_a, Vector2 p_b) { return !(p_a == p_b); }
        public static implicit operator Vector2(Vector3 p_v) { return new Vector2(p_v.x, p_v.y); }
        public static implicit operator Vector3(Vector2 p_v) { return new Vector3(p_v.x, p_v.y, 0f); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float p_x, float p_y, float p_z)
        {
            x = p_x;
            y = p_y;
            z = p_z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        internal Vector3 normalized { get { float length = magnitude; return length > Vector2.kEpsilon ? this / length : zero; } }

        public static float Distance(Vector3 p_a, Vector3 p_b) { return (p_a - p_b).magnitude; }
        public static Vector3 Scale(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z); }
        internal static float Dot(Vector3 p_a, Vector3 p_b) { return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z; }
        internal static Vector3 Cross(Vector3 p_a, Vector3 p_b)
        {
            return new Vector3(p_a.y * p_b.z - p_a.z * p_b.y, p_a.z * p_b.x - p_a.x * p_b.z, p_a.x * p_b.y - p_a.y * p_b.x);
        }

        public static Vector3 MoveTowards(Vector3 p_current, Vector3 p_target, float p_maxDistanceDelta)
        {
            Vector3 toTarget = p_target - p_current;
            float distance = toTarget.magnitude;
            if (distance <= p_maxDistanceDelta || distance == 0f)
            {
                return p_target;
            }
            return p_current + toTarget / distance * p_maxDistanceDelta;
        }

        /// <summary>
        /// Turns the direction by at most p_maxRadiansDelta and moves the length towards the
        /// target's by at most p_maxMagnitudeDelta.
        /// </summary>
        public static Vector3 RotateTowards(Vector3 p_current, Vector3 p_target, float p_maxRadiansDelta, float p_maxMagnitudeDelta)
        {
            float currentLength = p_current.magnitude;
            float targetLength = p_target.magnitude;
            Vector3 from = p_current.normalized;
            Vector3 to = p_target.normalized;
            float angle = (float)Math.Acos(Math.Clamp(Dot(from, to), -1f, 1f));
            Vector3 direction = to;
            if (angle > p_maxRadiansDelta)
            {
                Vector3 axis = Cross(from, to).normalized;
                if (axis == zero)
                {
                    axis = Cross(from, Math.Abs(from.x) < 0.9f ? right : up).normalized;
                }
                direction = from * (float)Math.Cos(p_maxRadiansDelta) + Cross(axis, from) * (float)Math.Sin(p_maxRadiansDelta);
            }
            float length = currentLength + Math.Clamp(targetLength - currentLength, -p_maxMagnitudeDelta, p_maxMagnitudeDelta);
            return direction * length;
        }

        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z); }
        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z); }
        public static Vector3 operator *(Vector3 p_a, float p_d) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
        public static Vector3 operator /(Vector3 p_a, float p_d) { return new Vector3(p_a.x / p_d, p_a.y / p_d, p_a.z / p_d); }
        public static bool operator ==(Vector3 p_a, Vector3 p_b) { return (p_a - p_b).magnitude < Vector2.kEpsilon; }
        public static bool operator !=(Vector3 p_a, Vector3 p_b) { return !(p_a == p_b); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_x, float p_y, float p_z, float p_w)
        {
            x = p_x;
            y = p_y;
            z = p_z;
            w = p_w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
        {
            Vector3 axis = p_axis.normalized;
            double half = p_angle * Mathf.Deg2Rad * 0.5;
            float sin = (float)Math.Sin(half);
            return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
        }

        /// <summary>
        /// Turns p_from towards p_to by at most p_maxDegreesDelta, along the shorter way.
        /// </summary>
        public static Quaternion RotateTowards(Quaternion p_from, Quaternion p_to, float p_maxDegreesDelta)
        {
            float dot = p_from.x * p_to.x + p_from.y * p_to.y + p_from.z * p_to.z + p_from.w * p_to.w;
            if (dot < 0f)
            {
                p_to = new Quaternion(-p_to.x, -p_to.y, -p_to.z, -p_to.w);
                dot = -dot;
            }
            double halfAngle = Math.Acos(Math.Min(dot, 1f));
            double angle = halfAngle * 2.0 * Mathf.Rad2Deg;
            if (angle <= p_maxDegreesDelta || halfAngle < 1e-6)
            {
                return p_to;
            }
            double t = p_maxDegreesDelta / angle;
            float fromWeight = (float)(Math.Sin((1.0 - t) * halfAngle) / Math.Sin(halfAngle));
            float toWeight = (float)(Math.Sin(t * halfAngle) / Math.Sin(halfAngle));
            return new Quaternion(p_from.x * fromWeight + p_to.x * toWeight, p_from.y * fromWeight + p_to.y * toWeight,
                p_from.z * fromWeight + p_to.z * toWeight, p_from.w * fromWeight + p_to.w * toWeight);
        }

        /// <summary>
        /// The rotation whose forward is p_forward and whose up is as near world up as it can be.
        /// </summary>
        public static Quaternion LookRotation(Vector3 p_forward)
        {
            Vector3 f = p_forward.normalized;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float sz = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / sz, (f.y + u.z) / sz, 0.25f * sz, (r.y - u.x) / sz);
        }

        public static Vector3 operator *(Quaternion p_rotation, Vector3 p_point)
        {
            Vector3 q = new Vector3(p_rotation.x, p_rotation.y, p_rotation.z);
            Vector3 t = Vector3.Cross(q, p_point) * 2f;
            return p_point + t * p_rotation.w + Vector3.Cross(q, t);
        }
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity { get { return FromRows(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }); } }

        /// <summary>
        /// Scales, then rotates, then translates.
        /// </summary>
        public static Matrix4x4 TRS(Vector3 p_position, Quaternion p_rotation, Vector3 p_scale)
        {
            Vector3 c0 = p_rotation * new Vector3(p_scale.x, 0f, 0f);
            Vector3 c1 = p_rotation * new Vector3(0f, p_scale.y, 0f);
            Vector3 c2 = p_rotation * new Vector3(0f, 0f, p_scale.z);
            return FromRows(new float[] { c0.x, c1.x, c2.x, p_position.x, c0.y, c1.y, c2.y, p_position.y, c0.z, c1.z, c2.z, p_position.z, 0, 0, 0, 1 });
        }

        public static Matrix4x4 operator *(Matrix4x4 p_a, Matrix4x4 p_b)
        {
            float[] a = p_a.Rows();
            float[] b = p_b.Rows();
            float[] product = new float[16];
            for (int i = 0; i < 16; i++)
            {
                for (int k = 0; k < 4; k++)
                {
                    product[i] += a[i / 4 * 4 + k] * b[k * 4 + i % 4];
                }
            }
            return FromRows(product);
        }

        private float[] Rows()
        {
            return new float[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
        }

        private static Matrix4x4 FromRows(float[] p_m)
        {
            return new Matrix4x4
            {
                m00 = p_m[0], m01 = p_m[1], m02 = p_m[2], m03 = p_m[3],
                m10 = p_m[4], m11 = p_m[5], m12 = p_m[6], m13 = p_m[7],
                m20 = p_m[8], m21 = p_m[9], m22 = p_m[10], m23 = p_m[11],
                m30 = p_m[12], m31 = p_m[13], m32 = p_m[14], m33 = p_m[15]
            };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float p_r, float p_g, float p_b, float p_a)
        {
            r = p_r;
            g = p_g;
            b = p_b;
            a = p_a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Sqrt(float p_f) { return (float)Math.Sqrt(p_f); }
        public static float Pow(float p_f, float p_p) { return (float)Math.Pow(p_f, p_p); }
        public static float Floor(float p_f) { return (float)Math.Floor(p_f); }
        public static float Atan2(float p_y, float p_x) { return (float)Math.Atan2(p_y, p_x); }
    }

    public static class Random
    {
        private static System.Random m_random = new System.Random();

        /// <summary>
        /// From p_min up to, but not including, p_max.
        /// </summary>
        public static int Range(int p_min, int p_max) { return m_random.Next(p_min, p_max); }

        public static void InitState(int p_seed) { m_random = new System.Random(p_seed); }
    }
}
