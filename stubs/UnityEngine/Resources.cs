// Stand-in for the Unity engine: Resources.Load and TextAsset. Data files come from EngineHost.ResourcesFolder
// (<path>.json, .txt or .bytes), and so do animator controllers' placeholders; GameObjects are the prefabs the host
// registered, or blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes { get { return data; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Object result = null;
            bool controller = type == typeof(RuntimeAnimatorController);
            if (type.IsAssignableFrom(typeof(TextAsset)) || controller)
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    string file = Path.Combine(EngineHost.ResourcesFolder, path + ext);
                    if (!File.Exists(file)) continue;
                    result = controller ? RuntimeAnimatorController.Read(File.ReadAllText(file)) : new TextAsset(File.ReadAllBytes(file));
                    result.name = last;
                    break;
                }
            // Load<Component> in Unity gives the component on a prefab's root or null. Here a path
            // the host did not register becomes a blank GameObject kept under that path, and a
            // missing component is added rather than giving null.
            if (result == null && (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject go;
                if (!prefabs.TryGetValue(path, out go) || go == null)
                {
                    go = new GameObject(last) { isAsset = true };
                    prefabs[path] = go;
                }
                return type.IsAssignableFrom(typeof(GameObject)) ? go : (Object)go.GetComponent(type) ?? go.AddComponent(type);
            }
            // Unity returns null when no asset is at the path. Here any other type gets a new
            // blank instance named after the last path part instead.
            if (result == null)
            {
                try { result = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { result = (Object)RuntimeHelpers.GetUninitializedObject(type); }
                result.name = last;
            }
            loaded[key] = result;
            return result;
        }

        internal static void Clear()
        {
            prefabs.Clear();
            loaded.Clear();
        }
    }
}
