// Stand-in for Unity's Material and Shader (UnityEngine): materials hold named values; shaders are names only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, float> globals = new Dictionary<string, float>();
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
    }

    public class Material : Object
    {
        Dictionary<string, object> p = new Dictionary<string, object> { ["_Color"] = Color.white };
        HashSet<string> keywords = new HashSet<string>();
        internal Object owner;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            p = new Dictionary<string, object>(source.p);
            keywords = new HashSet<string>(source.keywords);
        }

        T Get<T>(string n, T d) => p.TryGetValue(n, out object v) && v is T t ? t : d;
        public bool HasProperty(string n) => p.ContainsKey(n);
        public float GetFloat(string n) => Get(n, 0f);
        public void SetFloat(string n, float v) => p[n] = v;
        public Color GetColor(string n) => Get(n, Color.clear);
        public void SetColor(string n, Color v) => p[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetVector(string n, Vector4 v) => p[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public void SetTexture(string n, Texture v) => p[n] = v;
        Vector4 ST(string n) => Get(n + "_ST", new Vector4(1, 1, 0, 0));
        public Vector2 GetTextureScale(string n) { Vector4 v = ST(n); return new Vector2(v.x, v.y); }
        public Vector2 GetTextureOffset(string n) { Vector4 v = ST(n); return new Vector2(v.z, v.w); }
        public void SetTextureScale(string n, Vector2 s) { Vector4 v = ST(n); p[n + "_ST"] = new Vector4(s.x, s.y, v.z, v.w); }
        public void SetTextureOffset(string n, Vector2 o) { Vector4 v = ST(n); p[n + "_ST"] = new Vector4(v.x, v.y, o.x, o.y); }
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
    }
}
