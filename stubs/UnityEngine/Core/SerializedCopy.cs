// Stand-in for the Unity engine: which fields Unity serializes, and Instantiate's copy of them (references into the copied tree remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedCopy
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Assembly EngineAssembly { get { return typeof(Object).Assembly; } }

        // ---- the serialization rules ----

        // Public or [SerializeField]; not static, readonly, const or [NonSerialized]; of a type Unity
        // serializes. Base class fields first.
        internal static FieldInfo[] SerializedFields(Type t)
        {
            FieldInfo[] fields;
            if (s_Fields.TryGetValue(t, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
            {
                List<FieldInfo> level = new List<FieldInfo>();
                foreach (FieldInfo f in c.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializableType(f.FieldType)) continue;
                    level.Add(f);
                }
                list.InsertRange(0, level);
            }
            fields = list.ToArray();
            s_Fields[t] = fields;
            return fields;
        }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

        // Primitives, enums, strings, engine objects, the engine's structs (Vector3, Color...), [Serializable]
        // classes and structs of the game, and lists or arrays of those.
        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            // Recursing on the element type also admits nested collections such as int[][] or
            // List<List<int>>, which Unity does not serialize.
            if (e != null) return IsSerializableType(e);
            if (t.IsValueType && t.Assembly == EngineAssembly) return true;
            // .NET's own [Serializable] types (Dictionary, KeyValuePair...) are not Unity's.
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- instances ----

        internal static object CreateInstance(Type t) { return Activator.CreateInstance(t, true); }

        // A blank asset (Material, Texture2D, AudioClip...).
        internal static Object CreateBlankAsset(Type t, string name)
        {
            Object o = (Object)CreateInstance(t);
            o.name = name;
            return o;
        }

        // ---- Instantiate ----

        // A GameObject tree is copied into the scene at the original's world pose; an asset (Material)
        // through its copy constructor.
        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject;
            // A component passed here takes the copy-constructor path below, whereas Unity's
            // Instantiate copies the component's whole GameObject and returns the matching
            // component of the copy.
            if ((object)src == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), original);
                asset.name = original.name + "(Clone)";
                return asset;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            GameObject clone = CloneTree(src, null, map, pairs);
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);

            Transform st = src.transform, ct = clone.transform;
            ct.m_LocalPosition = st.position;
            ct.m_LocalRotation = st.rotation;
            ct.m_LocalScale = st.lossyScale;
            clone.name = src.name + "(Clone)";
            ct.RefreshActive();
            SceneObjects.Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject dst = new GameObject(src.name);
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.SetActiveRaw(src.activeSelf);
            Transform st = src.transform, dt = dst.transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (parent != null) dt.AttachRaw(parent.transform);
            map[src] = dst;
            map[st] = dt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = (Component)CreateInstance(c.GetType());
                dst.Attach(n);
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform child in st.m_Children) CloneTree(child.gameObject, dst, map, pairs);
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // Engine objects: remapped into the copy when they were copied, else kept. Lists, arrays and
        // [Serializable] class instances: copied deep.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            // Null lists, arrays and [Serializable] class instances stay null here, whereas
            // Unity's serializer gives an empty collection or a new instance instead.
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) copy.Add(CopyValue(x, map));
                return copy;
            }
            // The copy keeps the value's runtime type and nests without limit, whereas Unity
            // without [SerializeReference] serializes by the field's declared type, dropping
            // subclass data, and stops nesting at a depth of ten.
            object n = CreateInstance(t);
            CopyFields(v, n, map);
            return n;
        }
    }
}
