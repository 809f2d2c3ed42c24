// Stand-in for the Unity engine: an animator controller asset, built in C# by assets/.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorControllerLayer> layers = new List<AnimatorControllerLayer>();
        // Parameter defaults (bool, int or float); an undeclared parameter starts false / 0.
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        // Starts with one layer, "Base Layer"; the state helpers below work on it.
        public RuntimeAnimatorController(string name)
        {
            this.name = name;
            layers.Add(new AnimatorControllerLayer("Base Layer"));
        }

        public void AddParameter(string parameterName, object defaultValue)
        {
            parameters[parameterName] = defaultValue;
        }

        public AnimatorControllerLayer AddLayer(string layerName)
        {
            AnimatorControllerLayer layer = new AnimatorControllerLayer(layerName);
            layers.Add(layer);
            return layer;
        }

        public AnimatorState AddState(string stateName, float length, bool loop, params StateMachineBehaviour[] behaviours)
        {
            return layers[0].AddState(stateName, length, loop, behaviours);
        }

        public AnimatorStateTransition AddAnyStateTransition(string destination, bool hasExitTime, float exitTime, params AnimatorCondition[] conditions)
        {
            return layers[0].AddAnyStateTransition(destination, hasExitTime, exitTime, conditions);
        }

        public AnimatorStateTransition AddAnyStateTransition(string destination, params AnimatorCondition[] conditions)
        {
            return layers[0].AddAnyStateTransition(destination, conditions);
        }

        public AnimatorState GetState(string stateName)
        {
            return layers[0].GetState(stateName);
        }
    }
}
