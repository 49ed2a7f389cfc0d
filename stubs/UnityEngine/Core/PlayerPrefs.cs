// Stand-in for the Unity engine: PlayerPrefs, kept in a JSON file at PlayerPrefs.FilePath (set by the host and tests).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string s_FilePath;
        static Store s_Store;

        /// <summary>
        /// Stand-in extra: the file the prefs are read from (lazily, on first access) and saved to
        /// (Save and EngineLoop.Quit). Null keeps them in memory only. Setting it drops what was loaded.
        /// </summary>
        public static string FilePath
        {
            get { return s_FilePath; }
            set { s_FilePath = value; s_Store = null; }
        }

        static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                s_Store = new Store();
                if (!string.IsNullOrEmpty(s_FilePath) && File.Exists(s_FilePath))
                {
                    try
                    {
                        Store loaded = JsonSerializer.Deserialize<Store>(File.ReadAllText(s_FilePath));
                        if (loaded != null)
                        {
                            if (loaded.ints != null) s_Store.ints = loaded.ints;
                            if (loaded.floats != null) s_Store.floats = loaded.floats;
                            if (loaded.strings != null) s_Store.strings = loaded.strings;
                        }
                    }
                    catch (JsonException) { }
                }
                return s_Store;
            }
        }

        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); }
        public static void DeleteAll() { s_Store = new Store(); }

        public static void Save()
        {
            if (string.IsNullOrEmpty(s_FilePath)) return;
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(s_FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
