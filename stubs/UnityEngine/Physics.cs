// Stand-in for Unity's Physics, Collider, BoxCollider and MeshCollider (UnityEngine): ray casts only, no simulation.

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Bounds LocalBox => default;
        // Hits the local box from outside: the ray is taken into local space and the hit point back into world space.
        internal bool Hit(Ray r, out Vector3 point)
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
        internal override Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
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

    public static class Physics
    {
        // The nearest hit among enabled colliders of active objects along the ray.
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity)
        {
            hit = default;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled || !c.Hit(ray, out Vector3 p)) continue;
                float d = Vector3.Distance(ray.origin, p);
                if (d <= distance && (hit.collider == null || d < hit.distance)) hit = new RaycastHit { collider = c, point = p, distance = d };
            }
            return hit.collider != null;
        }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }
}
