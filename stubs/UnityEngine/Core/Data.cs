// Stand-in for the engine's data services (engine): PlayerPrefs kept in a file under persistentDataPath, Resources (blank art, no prefabs), JsonUtility over fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store store;
        static string loadedFrom;

        /// <summary>
        /// Unity keeps prefs in a platform store such as the registry or a plist; this stub keeps
        /// them in one JSON file instead.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Read back from the file on first use (again if persistentDataPath changed).
        static Store S
        {
            get
            {
                string path = FilePath;
                if (store != null && loadedFrom == path) return store;
                loadedFrom = path;
                store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                return store;
            }
        }

        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) => Remove(key);
        public static void Save()
        {
            if (store == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(store, Formatting.Indented));
        }
    }

    // No asset database here: art types load as blank placeholders, prefabs and data assets as null (not found).
    public static class Resources
    {
        // What the host's Resources folders hold: prefabs the host made with FrameLoop.MakePrefab(go, path).
        internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        public static Object Load(string path) => assets.TryGetValue(path, out var go) && go ? go : null;
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var go) && go)
                return type.IsInstanceOfType(go) ? go : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)
                || type == typeof(Object) || type.IsAbstract) return null;
            // Unity returns the asset at that path, or null when there is none; this stub builds a
            // blank instance of the type for any path and names it after the path's last segment.
            Object o = Placeholder(type);
            if (o != null) o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }
        static Object Placeholder(Type type)
        {
            foreach (var c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length))
            {
                var args = c.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                try { return (Object)c.Invoke(args); } catch (TargetInvocationException) { }
            }
            return null;
        }
        public static ResourceRequest LoadAsync(string path)
        {
            var r = new ResourceRequest { asset = Load(path) };
            // Finished before it is returned, so isDone is already true; Unity loads in the
            // background and sets isDone later.
            r.Finish();
            return r;
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            // Unloads nothing and is finished at once; Unity frees unreferenced assets.
            op.Finish();
            return op;
        }
    }

    // Public fields and [SerializeField] ones, no properties, as the engine's serializer does.
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var r = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) r.Add(f);
                return r;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}
