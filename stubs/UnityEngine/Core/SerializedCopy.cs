// Stand-in for the Unity engine: which fields Unity serializes, and Instantiate's copy of them (references into the copied tree remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedCopy
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 8;

        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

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

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null)
                return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializableType(e);
            return IsSerializableCustom(t);
        }

        // A struct of the engine (Vector3, Color...) or a [Serializable] class or struct of the game.
        internal static bool IsSerializableCustom(Type t)
        {
            if (t.IsInterface || t.IsPointer || t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (!t.IsValueType && t.IsAbstract) return false;
            if (t.IsValueType && t.Assembly == EngineAssembly) return true;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsPlain(Type t)
        {
            bool plain;
            if (s_Plain.TryGetValue(t, out plain)) return plain;
            plain = true;
            foreach (FieldInfo f in SerializedFields(t))
            {
                Type ft = f.FieldType;
                if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && IsPlain(ft)))) { plain = false; break; }
            }
            s_Plain[t] = plain;
            return plain;
        }

        // ---- instances ----

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            object o = RuntimeHelpers.GetUninitializedObject(t);
            Object uo = o as Object;
            if ((object)uo != null) uo.NewIdentity();
            return o;
        }

        // A blank asset (Material, Texture2D, AudioClip...): the parameterless constructor, else the
        // first constructor that takes null/zero arguments, else an uninitialized object.
        internal static Object CreateBlankAsset(Type t, string name)
        {
            Object o = null;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                o = (Object)CreateInstance(t);
            else
            {
                List<ConstructorInfo> ctors = new List<ConstructorInfo>(t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
                ctors.Sort((a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
                foreach (ConstructorInfo c in ctors)
                {
                    ParameterInfo[] ps = c.GetParameters();
                    object[] args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                        args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
                    try { o = (Object)c.Invoke(args); break; }
                    catch (Exception) { }
                }
                if ((object)o == null) o = (Object)CreateInstance(t);
            }
            o.name = name;
            return o;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, bool hasPose, Vector3 pos, Quaternion rot, Transform parent)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcComp != null) srcGo = srcComp.gameObject;
            if ((object)srcGo == null) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            bool building = SceneObjects.s_BuildingAssets;
            SceneObjects.s_BuildingAssets = false;
            GameObject clone;
            try { clone = CloneTree(srcGo, null, map, pairs); }
            finally { SceneObjects.s_BuildingAssets = building; }
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);

            Transform st = srcGo.transform, ct = clone.transform;
            if (parent != null) ct.AttachRaw(parent);
            else if (hasPose) { ct.m_LocalPosition = pos; ct.m_LocalRotation = rot; }
            else { ct.m_LocalPosition = st.position; ct.m_LocalRotation = st.rotation; ct.m_LocalScale = st.lossyScale; }
            clone.name = srcGo.name + "(Clone)";
            ct.RefreshActive();
            SceneObjects.Activate(clone);
            return srcComp != null ? map[srcComp] : clone;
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
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)CreateInstance(c.GetType());
                dst.Attach(n);
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform child in st.m_Children)
                if (!child.gameObject.m_Destroyed) CloneTree(child.gameObject, dst, map, pairs);
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        // Engine objects: remapped into the copy when they were copied, else kept. Lists, arrays and
        // [Serializable] class instances: copied deep.
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (depth > MaxDepth) return null;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) copy.Add(CopyValue(x, map, depth + 1));
                return copy;
            }
            if (t.IsValueType)
            {
                if (IsPlain(t)) return v;
                foreach (FieldInfo f in SerializedFields(t)) f.SetValue(v, CopyValue(f.GetValue(v), map, depth + 1));
                return v;
            }
            if (!IsSerializableCustom(t)) return v;
            object n = CreateInstance(t);
            foreach (FieldInfo f in SerializedFields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
            return n;
        }

        // Instantiate of an asset (Material...): its copy constructor if it has one, else a member
        // copy whose lists, dictionaries and arrays are copied too.
        static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            ConstructorInfo copyCtor = t.GetConstructor(new[] { t });
            Object c;
            if (copyCtor != null) c = (Object)copyCtor.Invoke(new object[] { original });
            else
            {
                c = (Object)original.ShallowClone();
                c.NewIdentity();
                for (Type level = t; level != typeof(Object); level = level.BaseType)
                {
                    foreach (FieldInfo f in level.GetFields(Declared))
                    {
                        if (f.IsLiteral) continue;
                        object v = f.GetValue(c);
                        if (v is Array) f.SetValue(c, ((Array)v).Clone());
                        else if (v is IList && v.GetType().IsGenericType)
                        {
                            IList copy = (IList)Activator.CreateInstance(v.GetType());
                            foreach (object x in (IList)v) copy.Add(x);
                            f.SetValue(c, copy);
                        }
                        else if (v is IDictionary && v.GetType().IsGenericType)
                        {
                            IDictionary copy = (IDictionary)Activator.CreateInstance(v.GetType());
                            foreach (DictionaryEntry e in (IDictionary)v) copy[e.Key] = e.Value;
                            f.SetValue(c, copy);
                        }
                    }
                }
            }
            c.name = original.name + "(Clone)";
            return c;
        }
    }
}
