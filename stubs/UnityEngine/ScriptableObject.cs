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
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Send(so, "Awake");
            return so;
        }
    }
}
