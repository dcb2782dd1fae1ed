// Stand-in for Unity's Mesh, MeshFilter, Renderer, MeshRenderer and GameObject.CreatePrimitive (UnityEngine): geometry and materials are held, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Mesh : Object
    {
        Vector3[] v = new Vector3[0];
        Vector2[] t = new Vector2[0];
        Color[] c = new Color[0];
        int[] tri = new int[0];
        internal Object owner;
        public Bounds bounds;
        static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();
        public Vector3[] vertices { get => Copy(v); set { v = Copy(value); RecalculateBounds(); } }
        public Vector2[] uv { get => Copy(t); set => t = Copy(value); }
        public Color[] colors { get => Copy(c); set => c = Copy(value); }
        public int[] triangles { get => Copy(tri); set => tri = Copy(value); }
        public void RecalculateBounds()
        {
            bounds = v.Length == 0 ? default : new Bounds(v[0], Vector3.zero);
            foreach (Vector3 p in v) bounds.Encapsulate(p);
        }
        internal Mesh Instance(Object by) => new Mesh { name = name + " Instance", owner = by, v = v, t = t, c = c, tri = tri, bounds = bounds };

        static Mesh quad, cube;
        internal static Mesh Quad => quad ??= new Mesh
        {
            name = "Quad",
            vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) },
            uv = new[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) },
            triangles = new[] { 0, 1, 2, 1, 0, 3 }
        };
        internal static Mesh Cube
        {
            get
            {
                if (cube != null) return cube;
                var pv = new List<Vector3>(); var pt = new List<Vector2>(); var ti = new List<int>();
                Vector3[] ax = { Vector3.right, Vector3.up, Vector3.forward };
                for (int f = 0; f < 6; f++)
                {
                    Vector3 d = ax[f % 3] * (f < 3 ? 1 : -1), a = ax[(f + 1) % 3], b = Vector3.Cross(d, a);
                    int s = pv.Count;
                    for (int i = 0; i < 4; i++) { pv.Add((d + a * (i % 2 * 2 - 1) + b * (i / 2 * 2 - 1)) * 0.5f); pt.Add(new Vector2(i % 2, i / 2)); }
                    ti.AddRange(new[] { s, s + 2, s + 1, s + 1, s + 2, s + 3 });
                }
                return cube = new Mesh { name = "Cube", vertices = pv.ToArray(), uv = pt.ToArray(), triangles = ti.ToArray() };
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        // The filter's own copy, made on first access.
        public Mesh mesh
        {
            get { if (sharedMesh != null && sharedMesh.owner != this) sharedMesh = sharedMesh.Instance(this); return sharedMesh; }
            set => sharedMesh = value;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public bool enabled = true;
        // The renderer's own copy, made on first access.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial.owner != this)
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }

        Bounds? LocalBounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                if (f != null && f.sharedMesh != null) return f.sharedMesh.bounds;
                TextMesh tm = GetComponent<TextMesh>();
                if (tm == null) return null;
                string[] lines = (tm.text ?? "").Split('\n');
                int len = 0;
                foreach (string l in lines) len = Math.Max(len, l.Length);
                // A TextMesh gets a rough size of 0.1 units per character of its longest line by
                // 0.2 per line; Unity measures the rendered glyphs.
                return new Bounds(Vector3.zero, new Vector3(len * 0.1f, lines.Length * 0.2f, 0));
            }
        }
        public Bounds bounds { get { Bounds? b = LocalBounds; return b == null ? new Bounds(transform.position, Vector3.zero) : ToWorld(transform, b.Value); } }

        internal static Bounds ToWorld(Transform t, Bounds b)
        {
            Bounds w = new Bounds(t.TransformPoint(b.min), Vector3.zero);
            for (int i = 1; i < 8; i++) w.Encapsulate(t.TransformPoint(b.Corner(i)));
            return w;
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed partial class GameObject
    {
        static Material defaultMaterial;
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Every type except Quad gives a cube named Cube with a BoxCollider; Unity builds a
            // sphere, capsule, cylinder or plane with a matching mesh and collider.
            bool quad = type == PrimitiveType.Quad;
            GameObject g = new GameObject(quad ? "Quad" : "Cube");
            g.AddComponent<MeshFilter>().sharedMesh = quad ? Mesh.Quad : Mesh.Cube;
            g.AddComponent<MeshRenderer>().sharedMaterial = defaultMaterial ??= new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };
            if (quad) g.AddComponent<MeshCollider>().sharedMesh = Mesh.Quad;
            else g.AddComponent<BoxCollider>();
            return g;
        }
    }
}
