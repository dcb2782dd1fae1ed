// Stand-in for Unity's Object (UnityEngine): identity, destroyed-counts-as-null, Instantiate, Destroy, find; plus small shared enums, yields and attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        int id = ++nextId;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) { bool x = Dead(a), y = Dead(b); return x || y ? x && y : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && destroyed;
        public override int GetHashCode() => id;

        public static Object Instantiate(Object original) => Engine.Clone(original);
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub; Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            // The root of a child object is marked here without a message; Unity logs a warning
            // when DontDestroyOnLoad gets an object that is not a root.
            if (g != null) g.transform.root.gameObject.keep = true;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var l = Engine.FindAll(type);
            var a = Array.CreateInstance(type, l.Count);
            for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
            return (Object[])a;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal System.Collections.IEnumerator e; internal string name;
        internal object wait; internal double until; internal bool done, endStamp; internal int frame;
        internal void Next()
        {
            frame = Time.frameCount; endStamp = Engine.endPhase;
            try { if (!e.MoveNext()) { done = true; return; } }
            catch (Exception x) { done = true; Engine.Report(x, owner, name ?? e.GetType().Name); return; }
            wait = e.Current;
            if (wait is WaitForSeconds w) until = Time.t + w.s;
        }
        internal bool Ready(bool end)
        {
            if (wait is WaitForEndOfFrame) return end && !(frame == Time.frameCount && endStamp);
            if (end || frame == Time.frameCount) return false;
            return wait switch
            {
                WaitForSeconds _ => Time.t + 1e-5 >= until,
                Coroutine c => c.done,
                WWW w => w.isDone,
                AsyncOperation a => a.isDone,
                _ => true
            };
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// min and max are dropped in this stub; Unity's RangeAttribute keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
