// Stand-in for UnityEngine.Object (engine): names, instance ids, "destroyed == null", Instantiate (clones with serialized fields), Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = --nextId;
        internal bool destroyed;
        string nameValue = "";

        public string name
        {
            get { return this is Component c && c.gameObject is GameObject g ? g.name : nameValue; }
            set { if (this is Component c && c.gameObject is GameObject g) g.name = value; else nameValue = value ?? ""; }
        }

        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Clone(original, parent, true, (position, rotation));

        static T Clone<T>(T original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (srcGo == null)
            {
                var o = (Object)Create(original.GetType());
                map[original] = o;
                CopyFields(original, o, map);
                o.name = original.name + "(Clone)";
                return (T)o;
            }
            Transform st = srcGo.transform;
            Vector3 wp = st.position; Quaternion wr = st.rotation;
            GameObject root = CloneTree(srcGo, map);
            foreach (var kv in map) if (kv.Key is Component sc) CopyFields(sc, kv.Value, map);
            root.name = srcGo.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null)
            {
                rt.SetParentRaw(parent);
                if (pose.HasValue) { rt.position = pose.Value.Item1; rt.rotation = pose.Value.Item2; }
                else if (worldStays) { rt.position = wp; rt.rotation = wr; }
            }
            else if (pose.HasValue) { rt.localPosition = pose.Value.Item1; rt.localRotation = pose.Value.Item2; }
            else { rt.localPosition = wp; rt.localRotation = wr; }
            root.building = false;
            root.HierarchyChanged();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { building = true, tag = src.tag, layer = src.layer };
            g.selfActive = src.selfActive;
            Transform st = src.transform;
            if (st.GetType() != typeof(Transform)) g.ReplaceTransform(st.GetType());
            Transform t = g.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            map[src] = g; map[st] = t;
            foreach (var c in src.components)
                if (c != st && !c.destroyed) map[c] = g.AddRaw(c.GetType());
            foreach (var child in st.kids.ToArray())
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParentRaw(t);
                cg.building = false;
            }
            return g;
        }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly object Skip = new object();

        // Fields the engine would copy: public or [SerializeField] ones of project types, every field of the engine's own types.
        static FieldInfo[] CopiedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                     && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    bool engine = IsEngine(t);
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
                        list.Add(f);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool IsEngine(Type t) => t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            if (src is Behaviour sb && dst is Behaviour db) db.enabledValue = sb.enabledValue;
            foreach (var f in CopiedFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map, depth, IsEngine(f.DeclaringType));
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, bool engine)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate) return Skip;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (depth > 8) return engine ? v : Skip;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1, engine); if (e != Skip) r.SetValue(e, i); }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var r = (IList)Activator.CreateInstance(t);
                foreach (var x in src) { var e = CopyValue(x, map, depth + 1, engine); if (e != Skip) r.Add(e); }
                return r;
            }
            if (v is IDictionary d && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                // Odin-serialized tables (SerializedMonoBehaviour): the entries are copied as the other values are.
                var r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry x in d)
                {
                    var k = CopyValue(x.Key, map, depth + 1, engine); var e = CopyValue(x.Value, map, depth + 1, engine);
                    if (k != Skip && e != Skip) r[k] = e;
                }
                return r;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) || IsEngine(t))
            {
                if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return engine ? v : Skip;
                object r = Activator.CreateInstance(t, true);
                CopyFields(v, r, map, depth + 1);
                return r;
            }
            return engine ? v : Skip;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) FrameLoop.delayedDestroys.Add((obj, Time.time + t));
            else if (!FrameLoop.pendingDestroys.Contains(obj)) FrameLoop.pendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g) g.DestroyNow();
            else if (obj is Transform tr) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead: " + tr.name);
            else if (obj is Component c)
            {
                if (c.gameObject != null) c.gameObject.components.Remove(c);
                c.OnDestroyed();
            }
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null) return;
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = FindObjectsOfType(typeof(T));
            var r = new T[found.Length];
            Array.Copy(found, r, found.Length);
            return r;
        }
        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in GameObject.all.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }
    }
}
