// Stand-in for Unity's Material and Shader (UnityEngine): materials hold named values; shaders are names only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// This does nothing in this stub; Unity sets the float on every shader globally.
        /// </summary>
        public static void SetGlobalFloat(string name, float value) { }
    }

    public class Material : Object
    {
        Dictionary<string, object> p = new Dictionary<string, object> { ["_Color"] = Color.white };
        internal Object owner;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            p = new Dictionary<string, object>(source.p);
        }

        T Get<T>(string n, T d) => p.TryGetValue(n, out object v) && v is T t ? t : d;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetFloat(string n, float v) => p[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetVector(string n, Vector4 v) => p[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTexture(string n, Texture v) => p[n] = v;
        /// <summary>
        /// This is ignored here; Unity turns the shader keyword off on this material.
        /// </summary>
        public void DisableKeyword(string k) { }

        public Color color { get => Get("_Color", Color.clear); set => p["_Color"] = value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    }
}
