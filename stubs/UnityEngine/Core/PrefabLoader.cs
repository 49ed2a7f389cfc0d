// Stand-in for the Unity engine: builds a prefab asset from the team's prefab JSON (objects, components, field values, placeholders).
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
            public string path;
            public GameObject root;
            public readonly List<Component> components = new List<Component>();
            public readonly List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
            public readonly Dictionary<Component, HashSet<string>> set = new Dictionary<Component, HashSet<string>>();
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static bool s_GameLoaded;

        internal static GameObject Load(string file, string path)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            bool building = SceneObjects.s_BuildingAssets;
            SceneObjects.s_BuildingAssets = true;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
                {
                    Context ctx = new Context { path = path };
                    ctx.root = Build(doc.RootElement, null, ctx);
                    foreach (KeyValuePair<Component, JsonElement> p in ctx.fields) ApplyFields(p.Key, p.Value, ctx);
                    Placeholders(ctx);
                    return ctx.root;
                }
            }
            catch (JsonException e)
            {
                throw new InvalidDataException("Resources/" + path + ".prefab: " + e.Message, e);
            }
            finally { SceneObjects.s_BuildingAssets = building; }
        }

        static void Warn(Context ctx, string message)
        {
            Console.Error.WriteLine("[Resources] " + ctx.path + ": " + message);
        }

        // ---- objects and components ----

        static GameObject Build(JsonElement e, GameObject parent, Context ctx)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "GameObject";
            GameObject go = new GameObject(name);
            Transform t = go.transform;
            if (parent != null) t.AttachRaw(parent.transform);
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("active", out v)) go.SetActiveRaw(v.GetBoolean());
            if (e.TryGetProperty("position", out v)) t.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3), ctx, null, "position");
            if (e.TryGetProperty("rotation", out v)) t.m_LocalRotation = (Quaternion)Convert(v, typeof(Quaternion), ctx, null, "rotation");
            if (e.TryGetProperty("scale", out v)) t.m_LocalScale = (Vector3)Convert(v, typeof(Vector3), ctx, null, "scale");

            if (e.TryGetProperty("components", out v))
            {
                HashSet<Component> listed = new HashSet<Component>();
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    JsonElement tv;
                    string typeName = ce.TryGetProperty("type", out tv) ? tv.GetString() : null;
                    Type type = typeName == null ? null : FindType(typeName);
                    if (type == null) { Warn(ctx, "unknown component type '" + typeName + "' on " + name); continue; }
                    // One added earlier by a RequireComponent is taken instead of a second copy.
                    Component comp = null;
                    foreach (Component existing in go.m_Components)
                        if (existing.GetType() == type && !listed.Contains(existing)) { comp = existing; break; }
                    if (comp == null) comp = go.AddComponent(type);
                    listed.Add(comp);
                    if (!(comp is Transform) && !ctx.components.Contains(comp)) ctx.components.Add(comp);
                    if (ce.TryGetProperty("enabled", out tv)) SetEnabled(comp, tv.GetBoolean());
                    if (ce.TryGetProperty("fields", out tv) && tv.ValueKind == JsonValueKind.Object)
                        ctx.fields.Add(new KeyValuePair<Component, JsonElement>(comp, tv));
                }
            }
            foreach (Component c in go.m_Components)
                if (!(c is Transform) && !ctx.components.Contains(c)) ctx.components.Add(c);

            if (e.TryGetProperty("children", out v))
                foreach (JsonElement ce in v.EnumerateArray()) Build(ce, go, ctx);
            return go;
        }

        static void SetEnabled(Component comp, bool value)
        {
            Behaviour b = comp as Behaviour;
            if (b != null) { b.SetEnabledRaw(value); return; }
            PropertyInfo p = FindProperty(comp.GetType(), "enabled");
            if (p != null) p.SetValue(comp, value);
        }

        // A component class by simple or full name: the game first, then the engine, then the rest.
        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            if (!s_GameLoaded)
            {
                s_GameLoaded = true;
                try { System.Reflection.Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            }
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
            foreach (bool full in new[] { true, false })
                foreach (Assembly a in assemblies)
                {
                    if (a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                    foreach (Type t in types)
                        if (t != null && (full ? t.FullName == name : t.Name == name) && typeof(Component).IsAssignableFrom(t))
                        {
                            s_Types[name] = t;
                            return t;
                        }
                }
            return null;
        }

        static int Rank(Assembly a)
        {
            string n = a.GetName().Name;
            if (n == "Assembly-CSharp") return 0;
            if (a == typeof(Object).Assembly) return 1;
            if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard" || n == "mscorlib") return 3;
            return 2;
        }

        // ---- field values ----

        static void ApplyFields(Component comp, JsonElement fields, Context ctx)
        {
            HashSet<string> set;
            if (!ctx.set.TryGetValue(comp, out set)) ctx.set[comp] = set = new HashSet<string>();
            foreach (JsonProperty p in fields.EnumerateObject())
                if (SetMember(comp, p.Name, p.Value, ctx, comp)) set.Add(p.Name);
        }

        static FieldInfo FindField(Type t, string name)
        {
            FieldInfo[] fields = SerializedCopy.SerializedFields(t);
            for (int i = fields.Length - 1; i >= 0; i--) if (fields[i].Name == name) return fields[i];
            return null;
        }

        static PropertyInfo FindProperty(Type t, string name)
        {
            for (Type c = t; c != null; c = c.BaseType)
            {
                PropertyInfo p = c.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        // A serialized field by name; for engine and NGUI types also a property with a setter.
        static bool SetMember(object target, string name, JsonElement value, Context ctx, Component owner)
        {
            Type t = target.GetType();
            FieldInfo f = FindField(t, name);
            if (f != null)
            {
                f.SetValue(target, Convert(value, f.FieldType, ctx, owner, name));
                return true;
            }
            if (t.Assembly == SerializedCopy.EngineAssembly)
            {
                PropertyInfo p = FindProperty(t, name);
                if (p != null)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, ctx, owner, name));
                    return true;
                }
            }
            Warn(ctx, t.Name + " has no serialized field '" + name + "'");
            return false;
        }

        static object Default(Type type) { return type.IsValueType ? Activator.CreateInstance(type) : null; }

        static object Convert(JsonElement v, Type type, Context ctx, Component owner, string field)
        {
            try { return ConvertValue(v, type, ctx, owner, field); }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException || e is ArgumentException)
            {
                Warn(ctx, "bad value for '" + field + "' (" + type.Name + "): " + v.GetRawText());
                return Default(type);
            }
        }

        static object ConvertValue(JsonElement v, Type type, Context ctx, Component owner, string field)
        {
            if (v.ValueKind == JsonValueKind.Null) return Default(type);
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.Number) return v.GetDouble() != 0;
                if (v.ValueKind == JsonValueKind.String) return bool.Parse(v.GetString());
                return v.GetBoolean();
            }
            if (type.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String) return Enum.Parse(type, v.GetString(), true);
                return Enum.ToObject(type, v.GetInt64());
            }
            if (type.IsPrimitive)
            {
                object raw = v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDouble();
                return System.Convert.ChangeType(raw, type, CultureInfo.InvariantCulture);
            }
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
                return v.ValueKind == JsonValueKind.String ? Reference(v.GetString(), type, ctx) : null;
            if (typeof(Object).IsAssignableFrom(type))
                return v.ValueKind == JsonValueKind.String ? Resources.Load(v.GetString(), type) : null;

            Type elem = SerializedCopy.ElementType(type);
            if (elem != null)
            {
                List<object> items = new List<object>();
                JsonElement count;
                if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("count", out count))
                {
                    int n = count.GetInt32();
                    for (int i = 0; i < n; i++) items.Add(Placeholder(elem, field + i, owner, ctx));
                }
                else foreach (JsonElement x in v.EnumerateArray()) items.Add(Convert(x, elem, ctx, owner, field));
                return MakeList(type, elem, items);
            }

            if (type == typeof(Quaternion) && v.ValueKind == JsonValueKind.Array)
            {
                float[] q = Numbers(v);
                if (q.Length == 4) return new Quaternion(q[0], q[1], q[2], q[3]);
                return Quaternion.Euler(At(q, 0), At(q, 1), At(q, 2));
            }
            if (v.ValueKind == JsonValueKind.Array) return FromNumbers(type, Numbers(v));
            if (v.ValueKind == JsonValueKind.Object)
            {
                object instance = SerializedCopy.CreateInstance(type);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(instance, p.Name, p.Value, ctx, owner);
                if (!type.IsValueType) FillNulls(instance, 0);
                return instance;
            }
            throw new FormatException();
        }

        static float At(float[] a, int i) { return i < a.Length ? a[i] : 0f; }

        static float[] Numbers(JsonElement v)
        {
            List<float> list = new List<float>();
            foreach (JsonElement x in v.EnumerateArray()) list.Add((float)x.GetDouble());
            return list.ToArray();
        }

        // Vector2/3/4, Color, Color32, Rect...: the constructor taking that many numbers, else the
        // fields in order.
        static object FromNumbers(Type type, float[] n)
        {
            foreach (ConstructorInfo c in type.GetConstructors())
            {
                ParameterInfo[] ps = c.GetParameters();
                if (ps.Length != n.Length) continue;
                bool numeric = true;
                foreach (ParameterInfo p in ps) numeric &= p.ParameterType.IsPrimitive;
                if (!numeric) continue;
                object[] args = new object[n.Length];
                for (int i = 0; i < n.Length; i++) args[i] = System.Convert.ChangeType(n[i], ps[i].ParameterType, CultureInfo.InvariantCulture);
                return c.Invoke(args);
            }
            object o = SerializedCopy.CreateInstance(type);
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            for (int i = 0, k = 0; i < fields.Length && k < n.Length; i++)
            {
                if (!fields[i].FieldType.IsPrimitive) continue;
                fields[i].SetValue(o, System.Convert.ChangeType(n[k++], fields[i].FieldType, CultureInfo.InvariantCulture));
            }
            return o;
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
            Transform root = ctx.root.transform;
            Transform t = path.Length == 0 ? root : root.Find(path);
            if (t == null && path.StartsWith(ctx.root.name + "/")) t = root.Find(path.Substring(ctx.root.name.Length + 1));
            if (t == null) { Warn(ctx, "no object at path '" + path + "'"); return null; }
            if (type == typeof(GameObject)) return t.gameObject;
            Component c = typeName != null ? t.gameObject.GetComponent(typeName) : t.gameObject.GetComponent(type);
            if (c == null || !type.IsInstanceOfType(c))
            {
                Warn(ctx, "no " + (typeName ?? type.Name) + " at path '" + path + "'");
                return null;
            }
            return c;
        }

        // ---- placeholders ----

        static GameObject BlankChild(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.layer = owner.gameObject.layer;
            go.transform.AttachRaw(owner.transform);
            return go;
        }

        // Renderer and Collider count as abstract, as in Unity.
        static bool IsConcrete(Type t)
        {
            return !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                && t != typeof(Renderer) && t != typeof(Collider);
        }

        static bool IsConcreteEngineType(Type t) { return t.Assembly == SerializedCopy.EngineAssembly && IsConcrete(t); }

        // One element of a {"count": N} list.
        static object Placeholder(Type elem, string name, Component owner, Context ctx)
        {
            if (elem == typeof(GameObject)) return BlankChild(owner, name);
            if (elem == typeof(Transform)) return BlankChild(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(elem))
            {
                if (!IsConcrete(elem)) return null;
                return AddPlaceholderComponent(BlankChild(owner, name), elem, ctx);
            }
            if (typeof(Object).IsAssignableFrom(elem)) return elem.IsAbstract ? null : SerializedCopy.CreateBlankAsset(elem, name);
            if (elem == typeof(string)) return "";
            object o = SerializedCopy.CreateInstance(elem);
            if (!elem.IsValueType) FillNulls(o, 0);
            return o;
        }

        static Component AddPlaceholderComponent(GameObject go, Type type, Context ctx)
        {
            Component c = go.AddComponent(type);
            foreach (Component x in go.m_Components)
                if (!(x is Transform) && !ctx.components.Contains(x)) ctx.components.Add(x);
            return c;
        }

        // Unset serialized fields: strings "", lists empty, [Serializable] classes new, assets blank; on the
        // game's scripts also a child carrying the engine/NGUI component a field names.
        static void Placeholders(Context ctx)
        {
            for (int i = 0; i < ctx.components.Count; i++)
            {
                Component comp = ctx.components[i];
                bool game = comp.GetType().Assembly != SerializedCopy.EngineAssembly;
                HashSet<string> set;
                ctx.set.TryGetValue(comp, out set);
                foreach (FieldInfo f in SerializedCopy.SerializedFields(comp.GetType()))
                {
                    if ((set != null && set.Contains(f.Name)) || f.GetValue(comp) != null) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (SerializedCopy.ElementType(ft) != null) value = MakeList(ft, SerializedCopy.ElementType(ft), new List<object>());
                    else if (ft == typeof(string)) value = "";
                    else if (ft == typeof(GameObject)) { if (game) value = BlankChild(comp, f.Name); }
                    else if (ft == typeof(Transform)) { if (game) value = BlankChild(comp, f.Name).transform; }
                    else if (typeof(Component).IsAssignableFrom(ft)) { if (game && IsConcreteEngineType(ft)) value = AddPlaceholderComponent(BlankChild(comp, f.Name), ft, ctx); }
                    else if (typeof(Object).IsAssignableFrom(ft)) { if (IsConcreteEngineType(ft)) value = SerializedCopy.CreateBlankAsset(ft, f.Name); }
                    else if (!ft.IsValueType && ft != typeof(string)) { value = SerializedCopy.CreateInstance(ft); FillNulls(value, 0); }
                    if (value != null) f.SetValue(comp, value);
                }
            }
        }

        // Inside [Serializable] class instances: strings "", lists empty and nested classes new, as Unity does.
        static void FillNulls(object o, int depth)
        {
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedCopy.SerializedFields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                Type ft = f.FieldType;
                Type elem = SerializedCopy.ElementType(ft);
                if (elem != null) f.SetValue(o, MakeList(ft, elem, new List<object>()));
                else if (ft == typeof(string)) f.SetValue(o, "");
                else if (!ft.IsValueType && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft))
                {
                    object n = SerializedCopy.CreateInstance(ft);
                    FillNulls(n, depth + 1);
                    f.SetValue(o, n);
                }
            }
        }
    }
}
