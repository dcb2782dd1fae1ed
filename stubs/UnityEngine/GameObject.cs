// Stand-in for Unity's GameObject, Component, Behaviour and MonoBehaviour (UnityEngine): components, activation, messages, invokes, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, keep;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            comps.Add(new Transform { go = this });
            Engine.all.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)comps[0];
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.p == null || transform.p.gameObject.activeInHierarchy);
        public void SetActive(bool value) { if (self == value) return; self = value; Engine.SyncTree(transform); }

        public Component AddComponent(Type type)
        {
            // Any component type is created and attached here, even a second Transform; Unity
            // refuses to add a Transform to a GameObject that already has one and returns null
            // with an error.
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            (c as MonoBehaviour)?.Sync();
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal void Attach(Component c) { c.go = this; comps.Add(c); if (c is MonoBehaviour b) Engine.behaviours.Add(b); }

        public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, value != null, options == SendMessageOptions.RequireReceiver);

        public static GameObject Find(string name) => Engine.FindPath(name, true);

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public GUIText guiText => GetComponent<GUIText>();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect(transform, type, includeInactive, l);
            var a = Array.CreateInstance(type, l.Count);
            for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
            return (Component[])a;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect(transform, typeof(T), includeInactive, l);
            return l.Cast<T>().ToArray();
        }
        static void Collect(Transform t, Type type, bool inc, List<Component> l)
        {
            if (!inc && !t.gameObject.activeInHierarchy) return;
            l.AddRange(t.gameObject.comps.Where(type.IsInstanceOfType));
            foreach (var k in t.kids) Collect(k, type, inc, l);
        }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);

        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public Camera camera => go.camera;
        public AudioSource audio => go.audio;
        public Rigidbody rigidbody => go.rigidbody;
        public ParticleSystem particleSystem => go.particleSystem;
        public GUIText guiText => go.guiText;
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled { get => en; set { if (en == value) return; en = value; (this as MonoBehaviour)?.Sync(); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;
        internal int vis;

        internal object Call(string method, object arg = null, bool hasArg = false)
        {
            var m = Engine.Method(GetType(), method, hasArg);
            return m == null ? null : Engine.Call(this, m, arg);
        }

        // Brings Awake/OnEnable/OnDisable up to date with the object's state.
        internal void Sync(bool awakeOnly = false)
        {
            if (destroyed) return;
            if (!go.activeInHierarchy)
            {
                Engine.coroutines.ForEach(c => { if (ReferenceEquals(c.owner, this)) c.done = true; });
                if (on) { on = false; Call("OnDisable"); }
                return;
            }
            if (Engine.building) return;
            if (!awoken) { awoken = true; Call("Awake"); Sync(awakeOnly); return; }
            if (awakeOnly || en == on) return;
            on = en;
            Call(on ? "OnEnable" : "OnDisable");
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { b = this, m = methodName, at = Time.t + time, rep = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Inv { b = this, m = methodName, at = Time.t + time, rep = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.b, this) && i.m == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) => Begin(Call(methodName, value, value != null) as IEnumerator, methodName);
        Coroutine Begin(IEnumerator e, string name)
        {
            // A null routine gives null here without a message, where Unity throws a
            // NullReferenceException; a method name that finds no coroutine also returns null
            // silently, where Unity logs that the coroutine couldn't be started.
            if (e == null) return null;
            if (!go.activeInHierarchy) { Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + go.name + "' is inactive!"); return null; }
            var c = new Coroutine { owner = this, e = e, name = name };
            Engine.coroutines.Add(c);
            c.Next();
            return c;
        }
        public void StopCoroutine(string methodName) => Engine.coroutines.ForEach(c => { if (ReferenceEquals(c.owner, this) && c.name == methodName) c.done = true; });
        public void StopAllCoroutines() => Engine.coroutines.ForEach(c => { if (ReferenceEquals(c.owner, this)) c.done = true; });

        public static void print(object message) => Debug.Log(message);
    }
}
