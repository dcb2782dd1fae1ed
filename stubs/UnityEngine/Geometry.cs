// Stand-in for Unity's Rect, Bounds, Ray and RaycastHit (UnityEngine): plain geometry values.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMin { get => x; set { width += x - value; x = value; } }
        public float yMin { get => y; set { height += y - value; y = value; } }
        public float xMax { get => x + width; set => width = value - x; }
        public float yMax { get => y + height; set => height = value - y; }
        public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public override bool Equals(object o) => o is Rect r && r == this;
        public override int GetHashCode() => HashCode.Combine(x, y, width, height);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
        public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
        public Vector3 max { get => center + extents; set => SetMinMax(min, value); }
        internal Vector3 Corner(int i) => center + Vector3.Scale(extents, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
        public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
        public void Encapsulate(Vector3 p)
        {
            Vector3 a = min, b = max;
            SetMinMax(new Vector3(Math.Min(a.x, p.x), Math.Min(a.y, p.y), Math.Min(a.z, p.z)), new Vector3(Math.Max(b.x, p.x), Math.Max(b.y, p.y), Math.Max(b.z, p.z)));
        }
        public bool IntersectRay(Ray r, out float distance)
        {
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            Vector3 a = min, b = max;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = r.origin[i], d = r.direction[i];
                if (Math.Abs(d) < 1e-9f) { if (o < a[i] - 1e-6f || o > b[i] + 1e-6f) return false; continue; }
                float u = (a[i] - o) / d, v = (b[i] - o) / d;
                t0 = Math.Max(t0, Math.Min(u, v)); t1 = Math.Min(t1, Math.Max(u, v));
            }
            if (t1 < Math.Max(t0, 0)) return false;
            distance = Math.Max(t0, 0);
            return true;
        }
        public override string ToString() => $"Center: {center}, Extents: {extents}";
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
        public Vector3 GetPoint(float distance) => o + d * distance;
        public override string ToString() => $"Origin: {o}, Dir: {d}";
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This stub always gives the collider's transform; Unity's RaycastHit.transform gives the
        /// transform of the hit Rigidbody when there is one, and the collider's only otherwise.
        /// </summary>
        public Transform transform => collider == null ? null : collider.transform;
    }
}
