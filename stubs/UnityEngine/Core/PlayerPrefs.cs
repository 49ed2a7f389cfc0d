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
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;

        /// <summary>Stand-in extra: the file the prefs are read from (on first access) and saved to (Save and EngineLoop.Quit).</summary>
        public static string FilePath { get; set; }

        static Store Data
        {
            get
            {
                if (s_Store != null) return s_Store;
                // No file, or an empty one (tests start from a new temp file): a fresh game.
                string json = File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
                s_Store = json.Length > 0 ? JsonSerializer.Deserialize<Store>(json) : new Store();
                return s_Store;
            }
        }

        public static void SetInt(string key, int value) { Data.strings.Remove(key); Data.ints[key] = value; }
        public static void SetString(string key, string value) { Data.ints.Remove(key); Data.strings[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
