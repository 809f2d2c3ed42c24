// Stand-in for the Unity engine: one layer of an animator controller (states, default state, any-state transitions).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, where states, the default state and any-state transitions belong to the
    /// layer's AnimatorStateMachine and point at AnimatorState objects, this stub keeps them on the
    /// layer and refers to states by name.
    /// </summary>
    public class AnimatorControllerLayer
    {
        public string name;
        public List<AnimatorState> states = new List<AnimatorState>();

        // Name of the state the layer starts in (the first state added unless set).
        public string defaultState;
        public List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();

        public AnimatorControllerLayer(string name)
        {
            this.name = name;
        }

        public AnimatorState AddState(string stateName, float length, bool loop, params StateMachineBehaviour[] behaviours)
        {
            AnimatorState state = new AnimatorState(stateName, length, loop);
            if (behaviours != null)
            {
                state.behaviours.AddRange(behaviours);
            }
            states.Add(state);
            if (defaultState == null)
            {
                defaultState = stateName;
            }
            return state;
        }

        public AnimatorStateTransition AddAnyStateTransition(string destination, bool hasExitTime, float exitTime, params AnimatorCondition[] conditions)
        {
            AnimatorStateTransition t = new AnimatorStateTransition(destination, hasExitTime, exitTime, conditions);
            anyStateTransitions.Add(t);
            return t;
        }

        public AnimatorStateTransition AddAnyStateTransition(string destination, params AnimatorCondition[] conditions)
        {
            return AddAnyStateTransition(destination, false, 0f, conditions);
        }

        public AnimatorState GetState(string stateName)
        {
            foreach (AnimatorState s in states)
            {
                if (s.name == stateName)
                {
                    return s;
                }
            }
            return null;
        }
    }
}
