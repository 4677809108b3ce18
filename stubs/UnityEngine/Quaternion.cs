// Part of a plain stand-in for the game engine (UnityEngine 4.x API), used to build and run
// the game's scripts; it is not the engine itself.
namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // The all-zero quaternion (default value) stands for no rotation.
        Quaternion Q => x == 0f && y == 0f && z == 0f && w == 0f ? identity : this;

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            a = a.Q; b = b.Q;
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            q = q.Q;
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            q = q.Q;
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 a = Vector3.Normalize(axis);
            if (Vector3.Dot(a, a) == 0f) return identity;
            float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
            return new Quaternion(a.x * s, a.y * s, a.z * s, Mathf.Cos(h));
        }

        // Unity order: Z first, then X, then Y (q = Y * X * Z).
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

        public Vector3 eulerAngles
        {
            get
            {
                Quaternion q = Q;
                double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
                double s = 2.0 / (qx * qx + qy * qy + qz * qz + qw * qw);
                double m12 = s * (qy * qz - qw * qx), ex, ey, ez;
                if (System.Math.Abs(m12) < 0.99999)
                {
                    ex = System.Math.Asin(-m12);
                    ey = System.Math.Atan2(s * (qx * qz + qw * qy), 1 - s * (qx * qx + qy * qy));
                    ez = System.Math.Atan2(s * (qx * qy + qw * qz), 1 - s * (qx * qx + qz * qz));
                }
                else
                {
                    ex = m12 < 0 ? System.Math.PI / 2 : -System.Math.PI / 2;
                    ey = System.Math.Atan2(-s * (qx * qz - qw * qy), 1 - s * (qy * qy + qz * qz));
                    ez = 0;
                }
                return new Vector3(Deg(ex), Deg(ey), Deg(ez));
            }
            set { this = Euler(value); }
        }

        static float Deg(double rad)
        {
            double d = rad * 180.0 / System.Math.PI % 360.0 + 0.0;
            if (d < 0) d += 360.0;
            float f = (float)d;
            return f >= 360f ? 0f : f;
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = Vector3.Normalize(forward);
            // A zero forward gives the identity here silently, where Unity also logs that the look
            // rotation viewing vector is zero.
            if (Vector3.Dot(f, f) == 0f) return identity;
            Vector3 r = Vector3.Cross(up, f);
            if (Vector3.Dot(r, r) < 1e-12f)
            {
                r = Mathf.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward;
                r = r - f * Vector3.Dot(r, f);
            }
            r = Vector3.Normalize(r);
            Vector3 u = Vector3.Cross(f, r);
            float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
            float t = m00 + m11 + m22, k;
            if (t > 0f) { k = Mathf.Sqrt(t + 1f) * 2f; return new Quaternion((m21 - m12) / k, (m02 - m20) / k, (m10 - m01) / k, k / 4f); }
            if (m00 > m11 && m00 > m22) { k = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f; return new Quaternion(k / 4f, (m01 + m10) / k, (m02 + m20) / k, (m21 - m12) / k); }
            if (m11 > m22) { k = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f; return new Quaternion((m01 + m10) / k, k / 4f, (m12 + m21) / k, (m02 - m20) / k); }
            k = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
            return new Quaternion((m02 + m20) / k, (m12 + m21) / k, k / 4f, (m10 - m01) / k);
        }
    }
}
