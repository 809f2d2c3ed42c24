// Stand-in for the Unity engine: runs a RuntimeAnimatorController's state machine (no poses are animated).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private enum ParamKind
        {
            Bool,
            Int,
            Float,
            Trigger
        }

        private struct Param
        {
            public ParamKind kind;
            public float number;
            public bool flag;
        }

        // The running state of one controller layer.
        private sealed class LayerState
        {
            public AnimatorControllerLayer layer;
            public AnimatorState current;
            public AnimatorState pending;
            public float time;
            public bool fromStart;
            public readonly Dictionary<AnimatorState, List<StateMachineBehaviour>> behaviours = new Dictionary<AnimatorState, List<StateMachineBehaviour>>();
        }

        private readonly Dictionary<string, Param> parameters = new Dictionary<string, Param>();
        private RuntimeAnimatorController controller;
        private List<LayerState> layers;
        private float speedValue = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                layers = null;
            }
        }

        // UnscaledTime runs on Time.unscaledDeltaTime, so the animator goes on while timeScale is 0.
        public AnimatorUpdateMode updateMode;

        // Multiplies the state time; 0 stops it.
        public float speed
        {
            get { return speedValue; }
            set { speedValue = value; }
        }

        public void SetBool(string name, bool value)
        {
            Set(name, ParamKind.Bool, value ? 1f : 0f, value);
        }

        public bool GetBool(string name)
        {
            Param p;
            return parameters.TryGetValue(name, out p) && p.flag;
        }

        public void SetInteger(string name, int value)
        {
            Set(name, ParamKind.Int, value, value != 0);
        }

        public int GetInteger(string name)
        {
            Param p;
            return parameters.TryGetValue(name, out p) ? (int)p.number : 0;
        }

        public void SetFloat(string name, float value)
        {
            Set(name, ParamKind.Float, value, value != 0f);
        }

        public float GetFloat(string name)
        {
            Param p;
            return parameters.TryGetValue(name, out p) ? p.number : 0f;
        }

        // Stays set until a transition that tests it fires.
        public void SetTrigger(string name)
        {
            Set(name, ParamKind.Trigger, 1f, true);
        }

        private void Set(string name, ParamKind kind, float number, bool flag)
        {
            Param p = new Param();
            p.kind = kind;
            p.number = number;
            p.flag = flag;
            // Any name is stored, even one the controller does not define, unlike Unity, which
            // logs a warning and sets nothing for an unknown parameter.
            parameters[name] = p;
        }

        // Switches to the state on the next animator update, in every layer that has it
        // (a state that is already playing goes on, as in the engine).
        public void Play(string stateName)
        {
            EnsureLayers();
            if (layers == null)
            {
                return;
            }
            // Every layer that has the state gets it, unlike Unity, where Play with no layer given
            // switches only the first layer holding that state.
            foreach (LayerState ls in layers)
            {
                AnimatorState s = ls.layer.GetState(stateName);
                if (s != null)
                {
                    ls.pending = s;
                }
            }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            Animator a = (Animator)source;
            controller = a.controller;
            speedValue = a.speedValue;
            updateMode = a.updateMode;
        }

        private void EnsureLayers()
        {
            if (layers != null || controller == null)
            {
                return;
            }
            layers = new List<LayerState>();
            foreach (KeyValuePair<string, object> d in controller.parameters)
            {
                if (parameters.ContainsKey(d.Key))
                {
                    continue;
                }
                if (d.Value is bool)
                {
                    SetBool(d.Key, (bool)d.Value);
                }
                else if (d.Value is int)
                {
                    SetInteger(d.Key, (int)d.Value);
                }
                else
                {
                    SetFloat(d.Key, System.Convert.ToSingle(d.Value));
                }
            }
            foreach (AnimatorControllerLayer layer in controller.layers)
            {
                LayerState ls = new LayerState();
                ls.layer = layer;
                layers.Add(ls);
            }
        }

        // One animator step (called by Host after the coroutines).
        internal void Tick(float deltaTime)
        {
            EnsureLayers();
            if (layers == null)
            {
                return;
            }
            for (int i = 0; i < layers.Count && !destroyed; i++)
            {
                TickLayer(layers[i], i, deltaTime);
            }
        }

        private void TickLayer(LayerState ls, int index, float deltaTime)
        {
            if (ls.current == null)
            {
                AnimatorState first = ls.pending ?? ls.layer.GetState(ls.layer.defaultState ?? "");
                ls.pending = null;
                if (first == null)
                {
                    return;
                }
                Enter(ls, first, index);
            }
            else if (ls.pending != null)
            {
                AnimatorState next = ls.pending;
                ls.pending = null;
                if (next != ls.current)
                {
                    Switch(ls, next, index);
                }
            }
            float previous = ls.time;
            ls.time += deltaTime * speedValue;
            FireEvents(ls, previous, ls.time);
            if (destroyed)
            {
                return;
            }
            AnimatorStateTransition transition = FindTransition(ls);
            if (transition != null)
            {
                AnimatorState target = ls.layer.GetState(transition.destinationState);
                Consume(transition);
                if (target != null)
                {
                    // The switch happens at once, with no blend over the transition's duration,
                    // unlike Unity, where both states play together for that time before the
                    // target takes over.
                    Switch(ls, target, index);
                }
            }
            foreach (StateMachineBehaviour b in BehavioursOf(ls, ls.current))
            {
                if (destroyed)
                {
                    return;
                }
                // Behaviours here, and on enter and exit, receive an empty AnimatorStateInfo,
                // unlike Unity, which passes the info of the state concerned.
                Call(() => b.OnStateUpdate(this, default(AnimatorStateInfo), index));
            }
            if (ls.fromStart && !destroyed)
            {
                FireEvents(ls, 0f, 0f);
            }
        }

        private void Switch(LayerState ls, AnimatorState next, int index)
        {
            AnimatorState old = ls.current;
            foreach (StateMachineBehaviour b in BehavioursOf(ls, old))
            {
                Call(() => b.OnStateExit(this, default(AnimatorStateInfo), index));
            }
            Enter(ls, next, index);
        }

        private void Enter(LayerState ls, AnimatorState state, int index)
        {
            ls.current = state;
            ls.time = 0f;
            ls.fromStart = true;
            foreach (StateMachineBehaviour b in BehavioursOf(ls, state))
            {
                Call(() => b.OnStateEnter(this, default(AnimatorStateInfo), index));
            }
        }

        private void Call(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Host.ReportException(e);
            }
        }

        // This animator's own copies of the state's behaviours.
        private List<StateMachineBehaviour> BehavioursOf(LayerState ls, AnimatorState state)
        {
            List<StateMachineBehaviour> list;
            if (!ls.behaviours.TryGetValue(state, out list))
            {
                list = new List<StateMachineBehaviour>();
                foreach (StateMachineBehaviour template in state.behaviours)
                {
                    if (template != null)
                    {
                        list.Add(Cloner.CopyScriptable(template));
                    }
                }
                ls.behaviours[state] = list;
            }
            return list;
        }

        // Any-state transitions first, then the current state's; the first that holds wins.
        private AnimatorStateTransition FindTransition(LayerState ls)
        {
            foreach (AnimatorStateTransition t in ls.layer.anyStateTransitions)
            {
                if (!t.canTransitionToSelf && t.destinationState == ls.current.name)
                {
                    continue;
                }
                if (Holds(ls, t))
                {
                    return t;
                }
            }
            foreach (AnimatorStateTransition t in ls.current.transitions)
            {
                if (Holds(ls, t))
                {
                    return t;
                }
            }
            return null;
        }

        private bool Holds(LayerState ls, AnimatorStateTransition t)
        {
            if (t.hasExitTime)
            {
                float normalized = ls.current.length > 0f ? ls.time / ls.current.length : float.PositiveInfinity;
                if (normalized < t.exitTime)
                {
                    return false;
                }
            }
            else if (t.conditions.Count == 0)
            {
                return false;
            }
            foreach (AnimatorCondition c in t.conditions)
            {
                if (!Test(c))
                {
                    return false;
                }
            }
            return true;
        }

        private bool Test(AnimatorCondition c)
        {
            Param p;
            parameters.TryGetValue(c.parameter, out p);
            switch (c.mode)
            {
                case AnimatorConditionMode.If:
                    return p.flag;
                case AnimatorConditionMode.IfNot:
                    return !p.flag;
                case AnimatorConditionMode.Greater:
                    return p.number > c.threshold;
                case AnimatorConditionMode.Less:
                    return p.number < c.threshold;
                case AnimatorConditionMode.Equals:
                    return p.number == c.threshold;
                case AnimatorConditionMode.NotEqual:
                    return p.number != c.threshold;
            }
            return false;
        }

        // Triggers tested by the transition that fired are used up.
        private void Consume(AnimatorStateTransition t)
        {
            foreach (AnimatorCondition c in t.conditions)
            {
                Param p;
                if (parameters.TryGetValue(c.parameter, out p) && p.kind == ParamKind.Trigger)
                {
                    Set(c.parameter, ParamKind.Trigger, 0f, false);
                }
            }
        }

        // Fires the current state's events whose time lies in (from, to] (from included right after entering).
        private void FireEvents(LayerState ls, float from, float to)
        {
            AnimatorState state = ls.current;
            bool includeFrom = ls.fromStart;
            ls.fromStart = false;
            if (state.events.Count == 0 || to < from)
            {
                return;
            }
            float length = state.length;
            bool looping = state.loop && length > 0f;
            long firstCycle = looping ? (long)Math.Floor(from / length) : 0;
            long lastCycle = looping ? (long)Math.Floor(to / length) : 0;
            for (long cycle = firstCycle; cycle <= lastCycle; cycle++)
            {
                foreach (AnimationEvent e in state.events.ToArray())
                {
                    float at = (float)(cycle * (double)length) + e.time;
                    bool passed = includeFrom ? at >= from && at <= to : at > from && at <= to;
                    if (passed)
                    {
                        SendEvent(e);
                        if (destroyed || ls.current != state)
                        {
                            return;
                        }
                    }
                }
            }
        }

        // Calls the event's method on every MonoBehaviour of this GameObject that has it.
        private void SendEvent(AnimationEvent e)
        {
            // An event name that no behaviour on this GameObject defines is skipped silently,
            // unlike Unity, which logs that the animation event has no receiver.
            foreach (Component c in gameObject.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = Messages.FindEventTarget(mb.GetType(), e.functionName);
                if (m == null)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type t = ps[0].ParameterType;
                    if (t == typeof(int))
                    {
                        args = new object[] { e.intParameter };
                    }
                    else if (t == typeof(float))
                    {
                        args = new object[] { e.floatParameter };
                    }
                    else if (t == typeof(string))
                    {
                        args = new object[] { e.stringParameter };
                    }
                    else if (t == typeof(AnimationEvent))
                    {
                        args = new object[] { e };
                    }
                    else if (t.IsEnum)
                    {
                        args = new object[] { Enum.ToObject(t, e.intParameter) };
                    }
                    else if (typeof(Object).IsAssignableFrom(t))
                    {
                        args = new object[] { e.objectReferenceParameter };
                    }
                    else
                    {
                        continue;
                    }
                }
                Messages.Invoke(m, mb, args);
            }
        }
    }
}
