// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved as JSON under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> values;

        /// <summary>
        /// Unity keeps these values in the registry or a platform preferences file; this stub keeps
        /// them in a JSON file under persistentDataPath instead.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Called with the lock held: reads the file at first use.
        static Dictionary<string, object> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return values;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.GetProperty("int").EnumerateObject()) values[p.Name] = p.Value.GetInt32();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("float").EnumerateObject()) values[p.Name] = p.Value.GetSingle();
                    foreach (JsonProperty p in doc.RootElement.GetProperty("string").EnumerateObject()) values[p.Name] = p.Value.GetString();
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is KeyNotFoundException || e is InvalidOperationException)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return values;
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate) return Values().TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            lock (gate) Values()[key] = value;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { lock (gate) return Values().ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) Values().Remove(key); }
        public static void DeleteAll() { lock (gate) Values().Clear(); }

        /// <summary>
        /// Only this call writes the file in this stub. Unity also saves on quit, but here values
        /// set and not saved are lost when Forget drops them or the process ends.
        /// </summary>
        public static void Save()
        {
            lock (gate)
            {
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = new MemoryStream())
                {
                    using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    {
                        w.WriteStartObject();
                        WriteGroup<int>(w, "int", (k, v) => w.WriteNumber(k, v));
                        WriteGroup<float>(w, "float", (k, v) => w.WriteNumber(k, v));
                        WriteGroup<string>(w, "string", (k, v) => w.WriteString(k, v));
                        w.WriteEndObject();
                    }
                    File.WriteAllBytes(path, stream.ToArray());
                }
            }
        }

        static void WriteGroup<T>(Utf8JsonWriter w, string group, Action<string, T> write)
        {
            w.WriteStartObject(group);
            foreach (var kv in Values())
                if (kv.Value is T t) write(kv.Key, t);
            w.WriteEndObject();
        }

        // EngineHost.Reset: forget what is loaded; the next use reads the file again.
        internal static void Forget() { lock (gate) values = null; }
    }
}
