// Stand-in for the Unity engine: Resources.Load from the Resources/ folder beside the program (prefab JSON, text, textures; missing art is blank).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Extensions = { ".prefab", ".txt", ".json", ".csv", ".png" };
        static readonly string s_Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // Each path loaded once per type asked for.
        static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            Object asset;
            if (!s_Cache.TryGetValue(key, out asset)) s_Cache[key] = asset = LoadFile(path, type);
            return asset;
        }

        static Object LoadFile(string path, Type type)
        {
            string name = Path.GetFileName(path);
            foreach (string ext in s_Extensions)
            {
                string file = Path.Combine(s_Root, path + ext);
                if (!File.Exists(file)) continue;
                if (ext == ".prefab") return PrefabLoader.Load(file);
                if (ext == ".png") return SerializedCopy.CreateBlankAsset(typeof(Texture2D), name);
                TextAsset text = new TextAsset(File.ReadAllText(file));
                text.name = name;
                return text;
            }
            // Missing art: a blank GameObject asset for an untyped load, else a blank T.
            if (type != typeof(Object)) return SerializedCopy.CreateBlankAsset(type, name);
            SceneObjects.s_BuildingAssets = true;
            GameObject go = new GameObject(name);
            SceneObjects.s_BuildingAssets = false;
            return go;
        }
    }
}
