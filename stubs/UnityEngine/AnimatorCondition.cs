// Stand-in for the Unity engine: one parameter test of an animator transition (built in C# by assets/).
namespace UnityEngine
{
    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;

        public AnimatorCondition(AnimatorConditionMode mode, string parameter, float threshold)
        {
            this.mode = mode;
            this.parameter = parameter;
            this.threshold = threshold;
        }

        // True when the bool is set or the trigger is pending.
        public static AnimatorCondition If(string parameter)
        {
            return new AnimatorCondition(AnimatorConditionMode.If, parameter, 0f);
        }

        public static AnimatorCondition IfNot(string parameter)
        {
            return new AnimatorCondition(AnimatorConditionMode.IfNot, parameter, 0f);
        }

        public static AnimatorCondition Greater(string parameter, float threshold)
        {
            return new AnimatorCondition(AnimatorConditionMode.Greater, parameter, threshold);
        }

        public static AnimatorCondition Less(string parameter, float threshold)
        {
            return new AnimatorCondition(AnimatorConditionMode.Less, parameter, threshold);
        }

        // For int parameters.
        public static AnimatorCondition Equal(string parameter, int value)
        {
            return new AnimatorCondition(AnimatorConditionMode.Equals, parameter, value);
        }

        public static AnimatorCondition NotEqual(string parameter, int value)
        {
            return new AnimatorCondition(AnimatorConditionMode.NotEqual, parameter, value);
        }
    }
}
