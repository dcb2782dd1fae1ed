// The player's building blocks: named objects, blank placeholder art, clips with a name and a length, eased curves.
using UnityEngine;
using PRIDALIN;

namespace Player
{
    public static class B
    {
        /// <summary>
        /// Creates an empty object; with a null parent it stays at the scene root, so x, y and z
        /// become its world position.
        /// </summary>
        public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            GameObject g = new GameObject(name);
            Place(g, parent, x, y, z);
            return g;
        }

        static void Place(GameObject g, Transform parent, float x, float y, float z)
        {
            // The parent is attached before the position is written, so x, y and z end up in the
            // parent's local space rather than as world coordinates.
            if (parent != null) g.transform.parent = parent;
            g.transform.localPosition = new Vector3(x, y, z);
        }

        // A quad with its own material showing a blank texture named like the quad.
        public static GameObject Quad(string name, Transform parent, float x, float y, float z, float sx = 1, float sy = 1, bool collider = true)
        {
            GameObject g = GameObject.CreatePrimitive(PrimitiveType.Quad);
            g.name = name;
            Place(g, parent, x, y, z);
            // Scale z stays 1; sx and sy are measured in the parent's space, so a parent's scale
            // multiplies them.
            g.transform.localScale = new Vector3(sx, sy, 1);
            // Each quad gets a new material from Mat, so repainting one quad's material or texture
            // leaves every other quad alone, even one with the same name.
            g.renderer.sharedMaterial = Mat(name);
            // DestroyImmediate removes the collider at once, so raycasts later in the same frame,
            // such as those in Commands.ScreenPoint, no longer see the quad.
            if (!collider) Object.DestroyImmediate(g.collider);
            return g;
        }

        public static Texture2D Tex(string name, int w = 16, int h = 16)
        {
            // The pixels are not set here; ComponentDemo.Art may later load a .png into the
            // texture by this name.
            Texture2D t = new Texture2D(w, h);
            t.name = name;
            return t;
        }

        public static Texture2D[] Texs(string name, int n)
        {
            Texture2D[] a = new Texture2D[n];
            // Names run from name_0 to name_(n-1); an n of 0 gives an empty array.
            for (int i = 0; i < n; i++) a[i] = Tex(name + "_" + i);
            return a;
        }

        public static Material Mat(string name, Texture tex = null)
        {
            Material m = new Material(Shader.Find("Unlit/Texture"));
            m.name = name;
            // With no texture given, a blank one named like the material is made, and this is the
            // name Commands.Show prints as the texture.
            m.mainTexture = tex ?? Tex(name);
            return m;
        }

        public static AudioClip Clip(string name, float seconds = 1f)
        {
            return AudioClip.Create(name, seconds);
        }

        public static AudioClip[] Clips(string name, int n)
        {
            AudioClip[] a = new AudioClip[n];
            // Every clip gets Clip's default length.
            for (int i = 0; i < n; i++) a[i] = Clip(name + "_" + i);
            return a;
        }

        public static AnimationCurve Curve()
        {
            // Rises from (0, 0) to (1, 1), slow at both ends and fastest in the middle.
            return AnimationCurve.EaseInOut(0, 0, 1, 1);
        }

        public static PRIDALINAnimationCurve PCurve()
        {
            return new PRIDALINAnimationCurve(Curve());
        }

        public static Camera Cam(string name, Transform parent, float x, float y, float z, float depth, bool main = false, bool ortho = true)
        {
            GameObject g = Go(name, parent, x, y, z);
            Camera c = g.AddComponent<Camera>();
            c.orthographic = ortho;
            // An orthographic size of 5 shows 10 world units from the bottom of the view to the
            // top.
            c.orthographicSize = 5;
            // Cameras with a higher depth draw later, on top of those with a lower depth.
            c.depth = depth;
            c.farClipPlane = 1000;
            // Only a main camera gets the MainCamera tag and the AudioListener, so a build should
            // ask for one main camera.
            if (main)
            {
                g.tag = "MainCamera";
                g.AddComponent<AudioListener>();
            }
            return c;
        }

        public static TextMesh Text(string name, Transform parent, float x, float y, float z, string text = "")
        {
            GameObject g = Go(name, parent, x, y, z);
            // A TextMesh draws through the MeshRenderer on its object, which gets its own material
            // named like the object.
            g.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
            TextMesh t = g.AddComponent<TextMesh>();
            t.text = text;
            return t;
        }

        // A horizontal (or vertical) scroll view named S whose elements are quads showing textures named S_0, S_1, ...
        public static PRIDALINScrollView Scroll(string name, Transform parent, float x, float y, float z, int count, float size = 1f, bool vertical = false)
        {
            GameObject g = Go(name, parent, x, y, z);
            PRIDALINScrollView s = g.AddComponent<PRIDALINScrollView>();
            s.vertical = vertical;
            s.content = Go("Content", g.transform).transform;
            for (int i = 0; i < count; i++)
            {
                // The elements are centred on the view's origin with 1.2 sizes between centres,
                // which leaves a 0.2-size gap; for count 3 and size 1 the offsets are -1.2, 0 and
                // 1.2.
                float o = (i - (count - 1) * 0.5f) * size * 1.2f;
                // In a vertical view the offset is negated, so element 0 sits at the top and the
                // rest run downward.
                Quad(name + "_" + i, s.content, vertical ? 0 : o, vertical ? -o : 0, 0, size, size);
            }
            return s;
        }

        public static ParticleSystemBurst Burst(string name, Transform parent)
        {
            GameObject g = Go(name, parent);
            g.AddComponent<ParticleSystem>();
            // The Burst child quad keeps its place in the hierarchy but has its renderer off and
            // no collider, so it is neither drawn nor hit by raycasts.
            Quad("Burst", g.transform, 0, 0, 0, 1, 1, false).renderer.enabled = false;
            return g.AddComponent<ParticleSystemBurst>();
        }
    }
}
