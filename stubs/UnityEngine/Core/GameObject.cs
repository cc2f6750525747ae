// Stand-in for UnityEngine.GameObject (engine): components, active flags that send OnEnable/OnDisable down the hierarchy, tags, layers, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        // asset: a prefab kept out of the scene; building: being cloned, no messages yet; keep: DontDestroyOnLoad.
        internal bool selfActive = true, asset, building, keep, dying;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            tr = (Transform)AddRaw(typeof(Transform));
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        /// <summary>
        /// Any string is accepted as a tag here and the layer takes any int; Unity rejects a tag
        /// that is not defined in the project's tag list and logs an error for a layer outside 0 to
        /// 31.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && !asset && !building && (tr.par == null || tr.par.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            selfActive = value;
            HierarchyChanged();
        }

        // Brings every behaviour below here up to date with the active state (Awake, OnEnable, OnDisable; coroutines stop when inactive).
        internal void HierarchyChanged()
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b && !b.destroyed) b.Refresh(true);
            foreach (var child in tr.kids.ToArray()) child.gameObject.HierarchyChanged();
        }

        // ---- components ----
        internal Component AddRaw(Type t)
        {
            Component.creating = this;
            Component c;
            try { c = (Component)Create(t); } finally { Component.creating = null; }
            c.go = this;
            components.Add(c);
            if (c is Behaviour b) Behaviour.all.Add(b);
            return c;
        }

        internal Transform ReplaceTransform(Type t)
        {
            Transform old = tr, n = (Transform)AddRaw(t);
            components.Remove(n);
            components[components.IndexOf(old)] = n;
            n.lp = old.lp; n.lr = old.lr; n.ls = old.ls; n.par = old.par;
            if (old.par != null) old.par.kids[old.par.kids.IndexOf(old)] = n;
            foreach (var k in old.kids) { k.par = n; n.kids.Add(k); }
            old.kids.Clear();
            old.destroyed = true;
            tr = n;
            return n;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return t.IsInstanceOfType(tr) ? tr : ReplaceTransform(t);
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = AddRaw(t);
            if (c is Behaviour b) b.Refresh(false);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) r.Add(t);
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> r)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.components) if (c is T t && !c.destroyed) r.Add(t);
            foreach (var k in g.tr.kids) Collect(k.gameObject, includeInactive, r);
        }
        /// <summary>
        /// Walks every parent whatever its active state, whereas Unity's GetComponentInParent by
        /// default skips inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.par)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (name.IndexOf('/') < 0)
            {
                foreach (var g in all.ToArray()) if (g.name == name && g.activeInHierarchy) return g;
                return null;
            }
            string trimmed = name.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            foreach (var g in all.ToArray())
            {
                if (g.tr.par != null || g.name != first || !g.activeInHierarchy) continue;
                if (slash < 0) return g;
                Transform t = g.tr.Find(trimmed.Substring(slash + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // ---- destroy ----
        internal void DisableAll()
        {
            foreach (var c in components.ToArray()) if (c is Behaviour b) b.Disabling();
            foreach (var child in tr.kids.ToArray()) child.gameObject.DisableAll();
        }

        internal void DestroyNow()
        {
            if (destroyed || dying) return;
            if (tr.par == null || !tr.par.gameObject.dying) DisableAll(); // as the engine does, the whole hierarchy is disabled before any of it is destroyed
            dying = true;
            foreach (var c in components.ToArray()) if (c != tr) c.OnDestroyed();
            foreach (var child in tr.kids.ToArray()) child.gameObject.DestroyNow();
            if (tr.par != null) tr.par.kids.Remove(tr);
            tr.par = null;
            all.Remove(this);
            tr.destroyed = true;
            destroyed = true;
        }
    }
}
