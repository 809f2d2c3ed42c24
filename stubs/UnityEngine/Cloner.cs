// Stand-in for the Unity engine: Instantiate's deep copy, following the engine's serialisation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Assembly engine = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> serializableCache = new Dictionary<Type, bool>();

        // Original object -> its clone, for GameObjects, Transforms and components of the cloned hierarchy.
        private readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        private readonly List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();

        internal static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go != null || component != null)
            {
                Cloner cloner = new Cloner();
                GameObject source = go ?? component.gameObject;
                GameObject clone = cloner.CloneHierarchy(source);
                Host.AwakeHierarchy(clone);
                return go != null ? clone : cloner.map[component];
            }
            ScriptableObject so = original as ScriptableObject;
            if (so != null)
            {
                ScriptableObject copy = CopyScriptable(so);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            Material material = original as Material;
            if (material != null)
            {
                Material copy = new Material(material);
                copy.name = material.name + "(Clone)";
                return copy;
            }
            // Unity's Instantiate can copy other Object types too, such as textures or audio
            // clips, but here any other type throws.
            throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
        }

        // A fresh instance of the same type with the serialised fields copied (assets stay shared).
        internal static T CopyScriptable<T>(T source) where T : ScriptableObject
        {
            T copy = (T)Activator.CreateInstance(source.GetType(), true);
            copy.name = source.name;
            new Cloner().CopyFields(source, copy, source.GetType(), 0);
            return copy;
        }

        private GameObject CloneHierarchy(GameObject source)
        {
            GameObject clone = CreateObjects(source, null);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                pair.Value.CopyEngineState(pair.Key, this);
                if (pair.Key is MonoBehaviour)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), 0);
                }
            }
            return clone;
        }

        // Creates the clone objects and empty components, filling the map.
        private GameObject CreateObjects(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActiveWithoutMessages(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            if (parent == null)
            {
                clone.transform.position = source.transform.position;
                clone.transform.localEulerAngles = new Vector3(source.transform.localEulerAngles.x, source.transform.localEulerAngles.y, source.transform.WorldAngleZ);
            }
            else
            {
                clone.transform.SetParent(parent, false);
                clone.transform.localPosition = source.transform.localPosition;
                clone.transform.localEulerAngles = source.transform.localEulerAngles;
            }
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = clone.AttachWithoutMessages(c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                Transform child = source.transform.GetChild(i);
                if (!child.gameObject.destroyed)
                {
                    CreateObjects(child.gameObject, clone.transform);
                }
            }
            return clone;
        }

        // Copies the serialised fields declared by the script classes (engine base classes excluded).
        private void CopyFields(object source, object target, Type type, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), depth));
            }
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (IsSerializable(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        // Whether the engine would serialise a field of this type.
        private static bool IsSerializable(Type t)
        {
            bool result;
            if (serializableCache.TryGetValue(t, out result))
            {
                return result;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                result = true;
            }
            else if (typeof(Object).IsAssignableFrom(t))
            {
                result = true;
            }
            else if (t.IsValueType && t.Assembly == engine)
            {
                result = true;
            }
            else if (t.IsArray)
            {
                Type e = t.GetElementType();
                result = t.GetArrayRank() == 1 && !e.IsArray && IsSerializable(e);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                result = !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(e);
            }
            else if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface)
            {
                result = false;
            }
            else
            {
                result = t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
            }
            serializableCache[t] = result;
            return result;
        }

        private object CopyValue(object value, int depth)
        {
            // A null array, list or serialisable-class field stays null in the clone here, whereas
            // Unity's serialiser gives the clone an empty array or list or a new default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Assembly == engine))
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), depth), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t, list.Count);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, depth));
                }
                return copy;
            }
            if (depth >= MaxDepth)
            {
                return t.IsValueType ? value : null;
            }
            // The copy is built from the value's runtime type, so a derived instance keeps its own
            // type and fields, whereas Unity serialises by the field's declared type and cuts such
            // a value down to it.
            object result = NewInstance(t);
            CopyFields(value, result, t, depth + 1);
            return result;
        }

        private static object NewInstance(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
