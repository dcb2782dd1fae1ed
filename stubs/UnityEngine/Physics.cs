// Stand-in for Unity's Physics, Collider, BoxCollider, MeshCollider and SphereCollider (UnityEngine): ray casts only, no simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Bounds LocalBox => default;
        public Bounds bounds => Renderer.ToWorld(transform, LocalBox);
        // Hits the local box from outside: the ray is taken into local space and the hit point back into world space.
        internal virtual bool Hit(Ray r, out Vector3 point)
        {
            Vector3 o = transform.InverseTransformPoint(r.origin);
            Ray local = new Ray(o, transform.InverseTransformPoint(r.origin + r.direction) - o);
            float d = 0;
            bool hit = !LocalBox.Contains(o) && LocalBox.IntersectRay(local, out d);
            point = hit ? transform.TransformPoint(local.GetPoint(d)) : default;
            return hit;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    // Cast against as the box around its mesh (a quad is a flat box).
    public class MeshCollider : Collider
    {
        Mesh m;
        public Mesh sharedMesh
        {
            get { if (m == null) { MeshFilter f = GetComponent<MeshFilter>(); if (f != null) m = f.sharedMesh; } return m; }
            set => m = value;
        }
        internal override Bounds LocalBox => sharedMesh == null ? default : sharedMesh.bounds;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2);
        internal override bool Hit(Ray r, out Vector3 point)
        {
            Vector3 s = transform.lossyScale, c = transform.TransformPoint(center), oc = r.origin - c;
            float rad = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            float b = Vector3.Dot(oc, r.direction), q = oc.sqrMagnitude - rad * rad, disc = b * b - q;
            point = default;
            float t = -b - (float)Math.Sqrt(Math.Max(disc, 0));
            if (disc < 0 || q <= 0 || t < 0) return false;
            point = r.GetPoint(t);
            return true;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        // Enabled colliders of active objects along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy || !c.Hit(ray, out Vector3 p)) continue;
                float d = Vector3.Distance(ray.origin, p);
                if (d <= distance) hits.Add(new RaycastHit { collider = c, point = p, distance = d });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = RaycastAll(ray, distance, layerMask);
            hit = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, distance, layerMask).Length > 0;
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }
}
