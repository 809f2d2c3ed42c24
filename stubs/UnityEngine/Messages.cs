// Stand-in for the Unity engine: finds message methods (Awake, Start, Update...) by name, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> noArgs = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> anyArgs = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The most derived parameterless method of that name, public or not, declared by a script class.
        internal static MethodInfo Find(Type type, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!noArgs.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo>();
                noArgs[type] = table;
            }
            MethodInfo m;
            if (!table.TryGetValue(name, out m))
            {
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                    if (m != null)
                    {
                        break;
                    }
                }
                table[name] = m;
            }
            return m;
        }

        // For animation events: a method of that name with no parameter or one parameter.
        internal static MethodInfo FindEventTarget(Type type, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!anyArgs.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo>();
                anyArgs[type] = table;
            }
            MethodInfo found;
            if (!table.TryGetValue(name, out found))
            {
                for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                table[name] = found;
            }
            return found;
        }

        // Calls the message if the behaviour has it; a Start that returns IEnumerator becomes a coroutine.
        internal static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return;
            }
            object result = Invoke(m, target, null);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null && !mb.destroyed)
            {
                mb.StartCoroutine(routine);
            }
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
