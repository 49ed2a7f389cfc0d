// Stand-in for the Unity engine: Resources.Load from the Resources/ folder beside the program (prefab JSON, text, textures; missing art is blank).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Extensions = { ".prefab", ".txt", ".json", ".csv", ".bytes", ".xml", ".png", ".jpg" };

        static string s_RootPath;
        static readonly Dictionary<string, string> s_Resolved = new Dictionary<string, string>();
        static readonly Dictionary<string, Object> s_Files = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Typed = new Dictionary<string, Object>();

        /// <summary>
        /// Stand-in extra: the Resources folder. Defaults to Resources/ beside the program
        /// (AppContext.BaseDirectory); tests may point it elsewhere. Setting it empties the cache.
        /// </summary>
        public static string RootPath
        {
            get { return s_RootPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_RootPath = value; s_Resolved.Clear(); s_Files.Clear(); s_Typed.Clear(); }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            Object result;
            if (s_Typed.TryGetValue(key, out result) && result != null) return result;

            Object asset = LoadFile(path);
            if ((object)asset != null)
            {
                GameObject go = asset as GameObject;
                if (type.IsInstanceOfType(asset)) result = asset;
                else if ((object)go != null && typeof(Component).IsAssignableFrom(type)) result = go.GetComponent(type);
                else result = null;
            }
            else result = Blank(type, LastSegment(path));
            s_Typed[key] = result;
            return result;
        }

        public static void UnloadUnusedAssets() { }

        static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }

        // A blank placeholder for missing art: a GameObject asset for untyped loads, else a blank T.
        static Object Blank(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go;
                bool building = SceneObjects.s_BuildingAssets;
                SceneObjects.s_BuildingAssets = true;
                try
                {
                    go = new GameObject(name);
                    if (typeof(Component).IsAssignableFrom(type))
                        return type.IsAbstract || type == typeof(Component) ? null : go.AddComponent(type);
                }
                finally { SceneObjects.s_BuildingAssets = building; }
                return go;
            }
            if (type.IsAbstract) return null;
            return SerializedCopy.CreateBlankAsset(type, name);
        }

        // The file for a Resources path (any of the known extensions; case-insensitive like Unity),
        // each file loaded once; null when there is none.
        static Object LoadFile(string path)
        {
            string file;
            if (!s_Resolved.TryGetValue(path, out file))
            {
                file = null;
                foreach (string ext in s_Extensions)
                {
                    file = FindFile(path + ext);
                    if (file != null) break;
                }
                if (file == null && Path.HasExtension(path)) file = FindFile(path);
                s_Resolved[path] = file;
            }
            if (file == null) return null;
            Object asset;
            if (s_Files.TryGetValue(file, out asset) && !asset.m_Destroyed) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            string ext2 = Path.GetExtension(file).ToLowerInvariant();
            if (ext2 == ".prefab") asset = PrefabLoader.Load(file, path);
            else if (ext2 == ".png" || ext2 == ".jpg") asset = SerializedCopy.CreateBlankAsset(typeof(Texture2D), name);
            else { asset = new TextAsset(File.ReadAllBytes(file)); asset.name = name; }
            s_Files[file] = asset;
            return asset;
        }

        static string FindFile(string relative)
        {
            string root = RootPath;
            string exact = Path.Combine(root, relative);
            if (File.Exists(exact)) return exact;
            string dir = root;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string found = null;
                IEnumerable<string> entries = i < parts.Length - 1 ? Directory.EnumerateDirectories(dir) : Directory.EnumerateFiles(dir);
                foreach (string e in entries)
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { found = e; break; }
                if (found == null) return null;
                dir = found;
            }
            return dir;
        }
    }
}
