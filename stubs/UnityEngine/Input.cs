// Stand-in for the Unity engine: buttons and axes set by the host (see Host.SetButton / SetAxis).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> heldLastFrame = new HashSet<string>();
        private static readonly HashSet<string> down = new HashSet<string>();
        private static readonly HashSet<string> up = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        // True only on the frame the button went down.
        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        // True only on the frame the button was released.
        public static bool GetButtonUp(string buttonName)
        {
            return up.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            // A name that was never set gives 0 in this stub; Unity throws for an axis not defined
            // in its input settings.
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// Returns the same value as GetAxis in this stub, unlike Unity, where GetAxisRaw skips the
        /// smoothing that GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        internal static void SetButton(string buttonName, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(buttonName);
            }
            else
            {
                held.Remove(buttonName);
            }
        }

        internal static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void Release()
        {
            held.Clear();
            axes.Clear();
        }

        // Start of a frame: work out the edges against the previous frame.
        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (string b in held)
            {
                if (!heldLastFrame.Contains(b))
                {
                    down.Add(b);
                }
            }
            foreach (string b in heldLastFrame)
            {
                if (!held.Contains(b))
                {
                    up.Add(b);
                }
            }
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
        }
    }
}
