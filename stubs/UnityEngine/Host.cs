// Stand-in for Unity's player loop (UnityEngine): the Host class that player/ and tests/ drive, and the engine's frame loop, scenes, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes.Add((name, build));
        public static void Reset() { MemoryWarning = null; Engine.Reset(); }
        public static void LoadScene(string name) => Application.LoadLevel(name);
        public static void LoadScene(int index) => Application.LoadLevel(index);
        public static float FrameTime { get; set; } = 1 / 60f;
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }
        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-3));

        public static Vector2 PointerPosition => Engine.pointer;
        public static void PointerDown(Vector2 pos) { Engine.pointer = Engine.pressAt = pos; Engine.held = Engine.pDown = true; }
        public static void PointerMove(Vector2 pos) => Engine.pointer = pos;
        public static void PointerUp() { Engine.held = false; Engine.pUp = true; }
        public static void SetTouches(params Vector2[] positions) => Engine.want = positions ?? new Vector2[0];
        public static void KeyDown(KeyCode key) => Engine.pKeyDown.Add(key);
        public static void KeyUp(KeyCode key) => Engine.pKeyUp.Add(key);

        public static event Action MemoryWarning;
        // Each handler runs on its own: a script's exception is logged and the others still run, as Unity does.
        public static void RaiseMemoryWarning()
        {
            foreach (Action h in MemoryWarning?.GetInvocationList() ?? new Delegate[0])
                try { h(); } catch (Exception x) { Engine.Report(x, h.Target as MonoBehaviour, h.Method.Name); }
        }
        // The user taps a link in the phone's open web view; false when none is open.
        public static bool ClickLink(string url) => AndroidJavaClass.ClickLink(url);
        public static GameObject Find(string nameOrPath) => Engine.FindPath(nameOrPath, false);
        public static bool QuitRequested { get; set; }
        static string picker;
        public static string PickerImage { get => picker ?? Environment.GetEnvironmentVariable("STANDIN_PICKER_IMAGE"); set => picker = value; }
        internal static void ResetPicker() => picker = null;
    }

    internal static class Engine
    {
        internal class Inv { public MonoBehaviour b; public string m; public double at; public float rep; }
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
        internal static readonly List<(int frame, Action a)> later = new List<(int, Action)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool building, loading, inFrame, endPhase;
        internal static (int index, AsyncOperation op)? pending;

        // input state
        internal static Vector2 pointer, pressAt;
        internal static bool held, pDown, pUp, mDown, mUp;
        internal static readonly HashSet<KeyCode> pKeyDown = new HashSet<KeyCode>(), pKeyUp = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> kDown = new HashSet<KeyCode>(), kUp = new HashSet<KeyCode>();
        internal static Vector2[] want = new Vector2[0];
        internal static Touch[] touches = new Touch[0];
        static Collider pressed;

        internal static void Reset()
        {
            foreach (var g in all) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
            all.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); later.Clear(); scenes.Clear();
            pending = null; building = loading = inFrame = endPhase = false;
            Time.t = 0; Time.frameCount = 0; Host.FrameTime = 1 / 60f; Time.deltaTime = Host.FrameTime;
            pointer = pressAt = default; AndroidJavaClass.webView = null; held = pDown = pUp = mDown = mUp = false; pressed = null;
            pKeyDown.Clear(); pKeyUp.Clear(); kDown.Clear(); kUp.Clear(); want = new Vector2[0]; touches = new Touch[0];
            Host.QuitRequested = false; Host.ResetPicker();
            Application.loadedLevel = 0; Application.loadedLevelName = ""; AudioListener.volume = 1; RenderTexture.active = null;
            Resources.Forget(); PlayerPrefs.Forget();
        }

        internal static void Frame()
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                // Each frame advances time by exactly Host.FrameTime, so deltaTime is fixed; Unity
                // measures the real time that passed between frames.
                Time.deltaTime = Host.FrameTime;
                Time.t += Time.deltaTime;
                BeginInput();
                foreach (var b in behaviours.ToArray())
                    if (b.on && !b.started && !b.destroyed) { b.started = true; if (b.Call("Start") is IEnumerator e) b.StartCoroutine(e); }
                MouseEvents();
                // The loop never calls FixedUpdate, although Time.fixedDeltaTime is kept; Unity
                // runs FixedUpdate at that fixed step.
                Each("Update");
                foreach (var l in later.Where(l => l.frame <= Time.frameCount).ToList()) { later.Remove(l); l.a(); }
                RunInvokes();
                RunCoroutines(false);
                Each("LateUpdate");
                Visibility();
                // Here OnDrawGizmos runs on every started, enabled behaviour once per frame; Unity
                // calls it only in the Editor, to draw gizmos.
                Each("OnDrawGizmos");
                // OnGUI runs once per frame here; Unity calls it once for each GUI event, often
                // several times in a frame.
                Each("OnGUI");
                endPhase = true;
                RunCoroutines(true);
                endPhase = false;
                foreach (var d in doomed.Where(d => d.at <= Time.t + 1e-6).ToList()) { doomed.Remove(d); DestroyNow(d.o); }
            }
            finally { inFrame = endPhase = false; }
            LoadPending();
        }

        static void Each(string m) { foreach (var b in behaviours.ToArray()) if (b.started && b.on && !b.destroyed) b.Call(m); }

        static void BeginInput()
        {
            mDown = pDown; mUp = pUp; pDown = pUp = false;
            kDown = new HashSet<KeyCode>(pKeyDown); kUp = new HashSet<KeyCode>(pKeyUp); pKeyDown.Clear(); pKeyUp.Clear();
            var next = new List<Touch>();
            foreach (var t in touches)
            {
                if (t.phase == TouchPhase.Ended) continue;
                var n = t;
                if (t.fingerId < want.Length) { n.position = want[t.fingerId]; n.phase = n.position == t.position ? TouchPhase.Stationary : TouchPhase.Moved; }
                else n.phase = TouchPhase.Ended;
                next.Add(n);
            }
            for (int i = next.Count(t => t.phase != TouchPhase.Ended); i < want.Length; i++)
                next.Add(new Touch { fingerId = i, position = want[i], phase = TouchPhase.Began });
            touches = next.ToArray();
        }

        static Collider PointerHit()
        {
            foreach (var cam in Camera.allCameras.Reverse().Where(c => c.targetTexture == null && c.pixelRect.Contains(pointer)))
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) return hit.collider;
            return null;
        }

        static void MouseEvents()
        {
            if (mDown && (pressed = PointerHit()) != null) Mouse(pressed.gameObject, "OnMouseDown");
            if (mUp && pressed != null)
            {
                var c = pressed; pressed = null;
                Mouse(c.gameObject, "OnMouseUp");
                if (c && PointerHit() == c) Mouse(c.gameObject, "OnMouseUpAsButton");
            }
        }
        static void Mouse(GameObject g, string m)
        {
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray())
                if (b.on && !b.destroyed && b.Call(m) is IEnumerator e) b.StartCoroutine(e);
        }

        static void Visibility()
        {
            Camera[] cams = null;
            foreach (var b in behaviours.ToArray())
            {
                if (!b.on || (Method(b.GetType(), "OnBecameInvisible", false) ?? Method(b.GetType(), "OnBecameVisible", false)) == null) continue;
                var r = b.renderer;
                if (r == null) continue;
                cams ??= Camera.allCameras;
                bool seen = r.enabled && cams.Any(c => c.Sees(r.bounds));
                int s = seen ? 1 : 2;
                if (b.vis != 0 && b.vis != s) b.Call(seen ? "OnBecameVisible" : "OnBecameInvisible");
                b.vis = s;
            }
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.t + 1e-6) continue;
                if (i.b.destroyed) { invokes.Remove(i); continue; }
                if (i.rep < 0) invokes.Remove(i); else i.at = i.rep > 0 ? i.at + i.rep : Time.t + 1e-4;
                var m = Method(i.b.GetType(), i.m, false);
                if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
                else Call(i.b, m, null);
            }
        }

        static void RunCoroutines(bool end)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed && c.Ready(end)) c.Next();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static void Later(int frames, Action a) => later.Add((Time.frameCount + frames, a));

        // ---- reflection helpers ----
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static MethodInfo Method(Type t, string name, bool hasArg)
        {
            if (methods.TryGetValue((t, name, hasArg), out var m)) return m;
            var all = new List<MethodInfo>();
            for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                all.AddRange(x.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(i => i.Name == name && !i.IsGenericMethodDefinition && i.GetParameters().Length <= 1));
            m = all.FirstOrDefault(i => i.GetParameters().Length == (hasArg ? 1 : 0)) ?? all.FirstOrDefault();
            return methods[(t, name, hasArg)] = m;
        }
        internal static object Call(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) return m.Invoke(b, null);
                var pt = ps[0].ParameterType;
                if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (!pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
                return m.Invoke(b, new[] { arg });
            }
            catch (Exception x) { Report(x is TargetInvocationException t ? t.InnerException : x, b, m.Name); return null; }
        }
        internal static void Report(Exception x, MonoBehaviour b, string where) => Console.Error.WriteLine("Exception in " + b?.GetType().Name + "." + where + ": " + x);

        internal static void Send(GameObject g, string name, object arg, bool hasArg, bool require)
        {
            bool got = false;
            if (!g.activeInHierarchy) return;
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                var m = Method(b.GetType(), name, hasArg);
                if (m == null || b.destroyed) continue;
                got = true;
                if (Call(b, m, arg) is IEnumerator e) b.StartCoroutine(e);
            }
            if (!got && require) Console.Error.WriteLine("SendMessage " + name + " has no receiver!");
        }

        // ---- objects ----
        internal static List<Object> FindAll(Type t)
        {
            var l = new List<Object>();
            foreach (var g in all.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) l.Add(g);
                else l.AddRange(g.comps.Where(t.IsInstanceOfType));
            }
            return l;
        }

        internal static GameObject FindPath(string path, bool activeOnly)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var g in all)
            {
                if (g.name != parts[parts.Length - 1] || (activeOnly && !g.activeInHierarchy)) continue;
                var t = g.transform.p;
                int i = parts.Length - 2;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.p;
                if (i < 0 && (!path.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        internal static void SyncTree(Transform t)
        {
            foreach (var b in t.gameObject.comps.OfType<MonoBehaviour>().ToArray()) b.Sync();
            foreach (var k in t.kids.ToArray()) SyncTree(k);
        }

        internal static void Destroy(Object o, float delay)
        {
            if (o == null) return;
            doomed.Add((o, delay > 0 ? Time.t + delay : double.MinValue));
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                var gos = new List<GameObject>();
                void Walk(Transform t) { gos.Add(t.gameObject); t.kids.ForEach(Walk); }
                Walk(g.transform);
                var bs = gos.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToList();
                foreach (var b in bs) if (b.on && !b.destroyed) { b.on = false; b.Call("OnDisable"); }
                foreach (var b in bs) if (b.awoken && !b.destroyed) b.Call("OnDestroy");
                foreach (var x in gos) { x.destroyed = true; x.comps.ForEach(c => c.destroyed = true); }
                g.transform.p?.kids.Remove(g.transform);
                all.RemoveAll(x => x.destroyed);
                behaviours.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                // A Transform is skipped without any message here; Unity logs an error when a
                // script tries to destroy a Transform.
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    if (b.on) { b.on = false; b.Call("OnDisable"); }
                    if (b.awoken) b.Call("OnDestroy");
                    behaviours.Remove(b);
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- scenes ----
        internal static void RequestLoad(int index, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count) { Console.Error.WriteLine("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            pending = (index, op);
            if (!inFrame && !loading) LoadPending();
        }

        static void LoadPending()
        {
            while (pending != null)
            {
                var (index, op) = pending.Value;
                pending = null;
                var survivors = behaviours.ToList();
                foreach (var g in all.ToArray()) if (!g.destroyed && g.transform.p == null && !g.keep) DestroyNow(g);
                doomed.RemoveAll(d => !d.o);
                Application.loadedLevel = index; Application.loadedLevelName = scenes[index].name;
                Console.WriteLine("[scene] " + scenes[index].name);
                loading = building = true;
                try
                {
                    try { scenes[index].build(); } finally { building = false; }
                    foreach (var b in behaviours.ToArray()) b.Sync(true);
                    foreach (var b in behaviours.ToArray()) b.Sync();
                    foreach (var b in survivors) if (!b.destroyed && b.go.activeInHierarchy) b.Call("OnLevelWasLoaded", index, true);
                }
                finally { loading = false; }
                if (op != null) op.isDone = true;
            }
        }

        // ---- Instantiate ----
        static readonly object Skip = new object();
        internal static Object Clone(Object o)
        {
            if (o is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
            // Any original other than a Material or a GameObject fails this cast with an
            // InvalidCastException; Unity's Instantiate also clones components by cloning their
            // GameObject.
            var src = (GameObject)o;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Tree(src.transform, null, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component a && !(a is Transform)) CopyFields(a, (Component)kv.Value, map);
            copy.gameObject.name = src.name + "(Clone)";
            copy.lp = src.transform.position; copy.lr = src.transform.rotation;
            SyncTree(copy);
            return copy.gameObject;
        }

        static Transform Tree(Transform s, Transform parent, Dictionary<object, object> map)
        {
            var sg = s.gameObject;
            var g = new GameObject(sg.name) { tag = sg.tag, hideFlags = sg.hideFlags, self = sg.self };
            var t = g.transform;
            t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
            if (parent != null) { t.p = parent; parent.kids.Add(t); }
            map[sg] = g; map[s] = t;
            foreach (var c in sg.comps.Skip(1).ToList())
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = n;
                g.Attach(n);
            }
            foreach (var k in s.kids.ToList()) Tree(k, t, map);
            return t;
        }

        static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static void CopyFields(Component a, Component b, Dictionary<object, object> map)
        {
            bool engine = a.GetType().Assembly == typeof(Object).Assembly;
            for (var t = a.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!engine && !Serialized(f)) continue;
                    var v = Value(f.GetValue(a), map, 0, !engine);
                    if (v != Skip) f.SetValue(b, v);
                }
            if (a is Behaviour x) ((Behaviour)b).en = x.en;
        }

        static object Value(object v, Dictionary<object, object> map, int depth, bool strict)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || t.Assembly == typeof(Object).Assembly) return v;
            if (depth > 7) return strict ? Skip : v;
            if (v is Array a && a.Rank == 1)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = Value(a.GetValue(i), map, depth + 1, strict); r.SetValue(e == Skip ? null : e, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var i in (IList)v) { var e = Value(i, map, depth + 1, strict); l.Add(e == Skip ? null : e); }
                return l;
            }
            if (!strict) return v;
            if (v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return Skip;
            object n;
            try { n = Activator.CreateInstance(t, true); } catch { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (var f in x.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!Serialized(f)) continue;
                    var e = Value(f.GetValue(v), map, depth + 1, true);
                    if (e != Skip) f.SetValue(n, e);
                }
            return n;
        }
    }

    public static class Time
    {
        internal static double t;
        public static float time => (float)t;
        public static float deltaTime { get; internal set; } = 1 / 60f;
        /// <summary>
        /// This returns the simulated game time, the same value as time; Unity's value is real time
        /// since startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)t;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        static string key; static int w = 1024, h = 768;
        static void Read()
        {
            // The screen size comes from an environment variable, or 1024 by 768 by default; Unity
            // reports the real window or display size.
            var s = Environment.GetEnvironmentVariable("UNITY_SCREEN") ?? "1024x768";
            if (s == key) return;
            key = s;
            var p = s.ToLowerInvariant().Split('x');
            if (p.Length != 2 || !int.TryParse(p[0], out w) || !int.TryParse(p[1], out h)) { w = 1024; h = 768; }
        }
        public static int width { get { Read(); return w; } }
        public static int height { get { Read(); return h; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.pointer;
        /// <summary>
        /// Only button 0 is tracked; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && (Engine.held || Engine.mDown);
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mUp;
        public static bool GetKeyDown(KeyCode key) => Engine.kDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.kUp.Contains(key);
        public static Touch[] touches => (Touch[])Engine.touches.Clone();
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }
}
