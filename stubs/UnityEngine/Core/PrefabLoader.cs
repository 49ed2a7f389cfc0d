// Stand-in for the Unity engine: builds a prefab asset from its JSON description (objects, components, field values, placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        sealed class Context
        {
            public GameObject root;
            public readonly List<Component> components = new List<Component>();
            public readonly List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
            // The fields each component's JSON sets (to null too), which get no placeholder.
            public readonly Dictionary<Component, HashSet<string>> set = new Dictionary<Component, HashSet<string>>();
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(string file)
        {
            SceneObjects.s_BuildingAssets = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    Context ctx = new Context();
                    ctx.root = Build(doc.RootElement, null, ctx);
                    foreach (KeyValuePair<Component, JsonElement> p in ctx.fields) ApplyFields(p.Key, p.Value, ctx);
                    Placeholders(ctx);
                    return ctx.root;
                }
            }
            catch (Exception e) { throw new InvalidDataException(file + ": " + e.Message, e); }
            finally { SceneObjects.s_BuildingAssets = false; }
        }

        // ---- objects and components ----

        static GameObject Build(JsonElement e, GameObject parent, Context ctx)
        {
            JsonElement v;
            GameObject go = new GameObject(e.GetProperty("name").GetString());
            Transform t = go.transform;
            if (parent != null) t.AttachRaw(parent.transform);
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("active", out v)) go.SetActiveRaw(v.GetBoolean());
            if (e.TryGetProperty("position", out v)) t.m_LocalPosition = (Vector3)ConvertValue(v, typeof(Vector3), ctx, null, "position");
            if (e.TryGetProperty("rotation", out v)) t.m_LocalRotation = (Quaternion)ConvertValue(v, typeof(Quaternion), ctx, null, "rotation");
            if (e.TryGetProperty("scale", out v)) t.m_LocalScale = (Vector3)ConvertValue(v, typeof(Vector3), ctx, null, "scale");

            if (e.TryGetProperty("components", out v))
            {
                HashSet<Component> listed = new HashSet<Component>();
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    JsonElement tv;
                    Type type = FindType(ce.GetProperty("type").GetString());
                    // One added earlier by a RequireComponent is taken instead of a second copy.
                    Component comp = null;
                    foreach (Component existing in go.m_Components)
                        if (existing.GetType() == type && !listed.Contains(existing)) { comp = existing; break; }
                    if (comp == null) comp = go.AddComponent(type);
                    listed.Add(comp);
                    ctx.components.Add(comp);
                    if (ce.TryGetProperty("enabled", out tv)) ((Behaviour)comp).SetEnabledRaw(tv.GetBoolean());
                    if (ce.TryGetProperty("fields", out tv)) ctx.fields.Add(new KeyValuePair<Component, JsonElement>(comp, tv));
                }
            }

            if (e.TryGetProperty("children", out v))
                foreach (JsonElement ce in v.EnumerateArray()) Build(ce, go, ctx);
            return go;
        }

        // A component class by name: the game's first, then the stand-ins'.
        static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (Assembly a in new[] { Assembly.Load("Assembly-CSharp"), SerializedCopy.EngineAssembly })
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return s_Types[name] = t;
            // Unity keeps a missing-script placeholder and loads the rest of the prefab. Here an
            // unknown type name aborts the whole Load, rethrown as InvalidDataException.
            throw new TypeLoadException("no component type " + name);
        }

        // ---- field values ----

        static void ApplyFields(Component comp, JsonElement fields, Context ctx)
        {
            HashSet<string> set = new HashSet<string>();
            ctx.set[comp] = set;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                SetMember(comp, p.Name, p.Value, ctx, comp);
                set.Add(p.Name);
            }
        }

        // A serialized field by name; for engine and NGUI types also a property with a setter.
        static void SetMember(object target, string name, JsonElement value, Context ctx, Component owner)
        {
            Type t = target.GetType();
            FieldInfo[] fields = SerializedCopy.SerializedFields(t);
            for (int i = fields.Length - 1; i >= 0; i--)
                if (fields[i].Name == name)
                {
                    fields[i].SetValue(target, ConvertValue(value, fields[i].FieldType, ctx, owner, name));
                    return;
                }
            PropertyInfo p = t.Assembly == SerializedCopy.EngineAssembly ? t.GetProperty(name) : null;
            // Unity silently drops serialized data that matches no field. Here an unknown name
            // fails the whole prefab.
            if (p == null) throw new MissingFieldException(t.Name, name);
            p.SetValue(target, ConvertValue(value, p.PropertyType, ctx, owner, name));
        }

        static object ConvertValue(JsonElement v, Type type, Context ctx, Component owner, string field)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum) return Enum.Parse(type, v.GetString(), true);
            if (type.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
                return Reference(v.GetString(), type, ctx);

            Type elem = SerializedCopy.ElementType(type);
            if (elem != null)
            {
                List<object> items = new List<object>();
                JsonElement count;
                if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("count", out count))
                {
                    int n = count.GetInt32();
                    // Unity creates no objects for list entries. Here each entry becomes a new
                    // child of the owner, named after the field plus its index: field "slots" with
                    // count 2 gives children slots0 and slots1.
                    for (int i = 0; i < n; i++) items.Add(Placeholder(elem, field + i, owner, ctx));
                }
                else foreach (JsonElement x in v.EnumerateArray()) items.Add(ConvertValue(x, elem, ctx, owner, field));
                return MakeList(type, elem, items);
            }

            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] n = new float[v.GetArrayLength()];
                for (int i = 0; i < n.Length; i++) n[i] = (float)v[i].GetDouble();
                // Unity serializes a rotation as four quaternion components. Here a three-number
                // array is read as Euler angles in degrees, and any fourth number is ignored.
                if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
                return FromNumbers(type, n);
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object instance = SerializedCopy.CreateInstance(type);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(instance, p.Name, p.Value, ctx, owner);
                return instance;
            }
            throw new FormatException("bad value for " + field + ": " + v.GetRawText());
        }

        // Vector3, Color...: the constructor taking that many numbers.
        static object FromNumbers(Type type, float[] n)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] ps = c.GetParameters();
                if (ps.Length != n.Length || Array.Exists(ps, p => p.ParameterType != typeof(float))) continue;
                object[] args = new object[n.Length];
                for (int i = 0; i < n.Length; i++) args[i] = n[i];
                return c.Invoke(args);
            }
            throw new FormatException("no " + type.Name + " of " + n.Length + " numbers");
        }

        static object MakeList(Type type, Type elem, List<object> items)
        {
            if (type.IsArray)
            {
                Array a = Array.CreateInstance(elem, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object x in items) list.Add(x);
            return list;
        }

        // "" is the root, "A/B" a descendant; "path#Type" picks a component by type name.
        static object Reference(string s, Type type, Context ctx)
        {
            string path = s, typeName = null;
            int hash = s.LastIndexOf('#');
            if (hash >= 0) { typeName = s.Substring(hash + 1); path = s.Substring(0, hash); }
            Transform t = path.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(path);
            if (t == null) throw new InvalidDataException("no object at " + path);
            if (type == typeof(GameObject)) return t.gameObject;
            return typeName != null ? t.gameObject.GetComponent(typeName) : t.gameObject.GetComponent(type);
        }

        // ---- placeholders ----

        static GameObject BlankChild(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.layer = owner.gameObject.layer;
            go.transform.AttachRaw(owner.transform);
            return go;
        }

        // One element of a {"count": N} list: a blank child, or one carrying the component.
        static object Placeholder(Type elem, string name, Component owner, Context ctx)
        {
            if (elem == typeof(GameObject)) return BlankChild(owner, name);
            return AddPlaceholderComponent(BlankChild(owner, name), elem, ctx);
        }

        static Component AddPlaceholderComponent(GameObject go, Type type, Context ctx)
        {
            Component c = go.AddComponent(type);
            foreach (Component x in go.m_Components)
                if (!(x is Transform)) ctx.components.Add(x);
            return c;
        }

        // Unset serialized fields: lists empty, strings "", [Serializable] classes new, engine assets blank, and a
        // child carrying the GameObject, Transform or engine/NGUI component a field names (fields of
        // the game's own script types stay null).
        static void Placeholders(Context ctx)
        {
            for (int i = 0; i < ctx.components.Count; i++)
            {
                Component comp = ctx.components[i];
                HashSet<string> set;
                ctx.set.TryGetValue(comp, out set);
                foreach (FieldInfo f in SerializedCopy.SerializedFields(comp.GetType()))
                {
                    if ((set != null && set.Contains(f.Name)) || f.GetValue(comp) != null) continue;
                    Type ft = f.FieldType;
                    Type elem = SerializedCopy.ElementType(ft);
                    object value = null;
                    // Empty lists, "" strings and new serializable-class instances match what
                    // Unity's serializer produces. Unity leaves unassigned GameObject, Transform,
                    // component and asset references null. This loader instead hangs a new blank
                    // child under the owner, or creates a blank asset, and points the field at it.
                    if (elem != null) value = MakeList(ft, elem, new List<object>());
                    else if (ft == typeof(string)) value = "";
                    else if (ft == typeof(GameObject)) value = BlankChild(comp, f.Name);
                    else if (ft == typeof(Transform)) value = BlankChild(comp, f.Name).transform;
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        if (ft.Assembly == SerializedCopy.EngineAssembly) value = AddPlaceholderComponent(BlankChild(comp, f.Name), ft, ctx);
                    }
                    else if (typeof(Object).IsAssignableFrom(ft)) value = SerializedCopy.CreateBlankAsset(ft, f.Name);
                    else value = SerializedCopy.CreateInstance(ft);
                    if (value != null) f.SetValue(comp, value);
                }
            }
        }
    }
}
