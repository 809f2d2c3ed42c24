// Stand-in for the Unity engine: a transition to a named state (built in C# by assets/).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorStateTransition
    {
        public string destinationState;
        public bool hasExitTime;

        // Normalised time of the source state (1 = its end) from which the transition may fire.
        public float exitTime;
        public List<AnimatorCondition> conditions = new List<AnimatorCondition>();

        // For any-state transitions: whether it may restart the state that is already playing.
        public bool canTransitionToSelf = true;

        public AnimatorStateTransition(string destinationState, bool hasExitTime, float exitTime, params AnimatorCondition[] conditions)
        {
            this.destinationState = destinationState;
            this.hasExitTime = hasExitTime;
            this.exitTime = exitTime;
            if (conditions != null)
            {
                this.conditions.AddRange(conditions);
            }
        }
    }
}
