// Stand-in for the Unity engine: a data object that lives outside any GameObject.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // Needs a parameterless constructor (it may be non-public); sends Awake as the engine does.
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Like Unity, a class without a parameterless constructor is still created (fields unset).
            ScriptableObject so = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? (ScriptableObject)Activator.CreateInstance(type, true)
                : (ScriptableObject)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            so.name = "";
            Messages.Send(so, "Awake");
            return so;
        }
    }
}
