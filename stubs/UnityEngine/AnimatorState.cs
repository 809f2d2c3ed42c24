// Stand-in for the Unity engine: an animator state with its clip length, behaviours, events and transitions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorState
    {
        public string name;

        // Length of the state's clip in seconds.
        public float length;
        public bool loop;

        // Templates: every Animator gets its own copy of each.
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
        public List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

        public AnimatorState(string name, float length, bool loop)
        {
            this.name = name;
            this.length = length;
            this.loop = loop;
        }

        // Adds a transition from this state; returns the state for chaining.
        public AnimatorState AddTransition(string destination, bool hasExitTime, float exitTime, params AnimatorCondition[] conditions)
        {
            transitions.Add(new AnimatorStateTransition(destination, hasExitTime, exitTime, conditions));
            return this;
        }

        // A transition without exit time that fires as soon as its conditions hold.
        public AnimatorState AddTransition(string destination, params AnimatorCondition[] conditions)
        {
            return AddTransition(destination, false, 0f, conditions);
        }

        public AnimatorState AddEvent(float time, string functionName)
        {
            events.Add(new AnimationEvent(time, functionName));
            return this;
        }

        public AnimatorState AddEvent(float time, string functionName, int intParameter)
        {
            AnimationEvent e = new AnimationEvent(time, functionName);
            e.intParameter = intParameter;
            events.Add(e);
            return this;
        }

    }
}
