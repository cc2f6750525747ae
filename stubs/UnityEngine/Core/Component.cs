// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject (engine): messages found by reflection, coroutines, Invoke by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal static GameObject creating;
        internal GameObject go;
        internal bool dying;

        public Component() { go = creating; creating = null; }

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        /// <summary>
        /// Any string is taken as a tag here; Unity throws when the tag being set is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get => go.tag; set => go.tag = value; }
        /// <summary>
        /// A plain string comparison in this stub; Unity also reports an error when the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string tag) => go.tag == tag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        internal virtual void OnDestroyed() { destroyed = true; }
    }

    public class Behaviour : Component
    {
        internal static readonly List<Behaviour> all = new List<Behaviour>();
        internal bool enabledValue = true, awoken, started, live;
        Messages msgs;
        internal Messages Msgs => msgs ??= Messages.Of(GetType());

        public bool enabled
        {
            get => enabledValue;
            set { if (enabledValue == value) return; enabledValue = value; if (go != null && !destroyed && !dying) Refresh(false); }
        }

        // Awake once the object is first active, then OnEnable/OnDisable as the enabled-and-active state flips.
        internal void Refresh(bool fromHierarchy)
        {
            bool active = go.activeInHierarchy && !destroyed && !dying;
            if (active && !awoken)
            {
                awoken = true;
                Call(Msgs.Awake);
                if (destroyed || dying) return;
                active = go.activeInHierarchy;
            }
            bool want = active && enabledValue;
            if (want != live) { live = want; Call(want ? Msgs.OnEnable : Msgs.OnDisable); }
            if (fromHierarchy && !active) Coroutines.StopAll(this);
        }

        // Disabled ahead of a destroy (OnDisable once; OnDestroyed then skips it).
        internal void Disabling()
        {
            if (live && !destroyed) { live = false; Call(Msgs.OnDisable); }
        }

        internal override void OnDestroyed()
        {
            if (destroyed || dying) return;
            dying = true;
            if (live) { live = false; Call(Msgs.OnDisable); }
            if (awoken) Call(Msgs.OnDestroy);
            Coroutines.StopAll(this);
            Coroutines.CancelInvokes(this, null);
            destroyed = true;
        }

        internal object Call(Msg m, object arg = null)
        {
            if (m == null) return null;
            try { return m.method.Invoke(this, m.args == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
            catch (ArgumentException e) { Debug.LogException(e, this); }
            return null;
        }

        internal void Message(string name, object arg) => Call(Messages.Find(GetType(), name), arg);
    }

    internal sealed class Msg
    {
        public MethodInfo method; public int args;
    }

    internal sealed class Messages
    {
        public Msg Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        static readonly Dictionary<Type, Messages> byType = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), Msg> found = new Dictionary<(Type, string), Msg>();

        public static Messages Of(Type t)
        {
            if (byType.TryGetValue(t, out var m)) return m;
            return byType[t] = new Messages
            {
                Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0), Update = Find(t, "Update", 0),
                LateUpdate = Find(t, "LateUpdate", 0), FixedUpdate = Find(t, "FixedUpdate", 0), OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
            };
        }

        // The most derived method of that name taking at most maxArgs arguments, whatever its visibility.
        public static Msg Find(Type type, string name, int maxArgs = 1)
        {
            if (found.TryGetValue((type, name + maxArgs), out var r)) return r;
            for (Type t = type; r == null && t != null && t != typeof(Behaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= maxArgs && !mi.ContainsGenericParameters) { r = new Msg { method = mi, args = mi.GetParameters().Length }; break; }
            return found[(type, name + maxArgs)] = r;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public void Invoke(string methodName, float time) => Coroutines.AddInvoke(this, methodName, time, -1);
        public void CancelInvoke(string methodName) => Coroutines.CancelInvokes(this, methodName ?? "");

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Create(type);
            foreach (var name in new[] { "Awake", "OnEnable" })
            {
                Msg m = Messages.Find(type, name);
                if (m != null && m.args == 0)
                    try { m.method.Invoke(o, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, o); }
            }
            return o;
        }
    }
}
