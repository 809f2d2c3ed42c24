// Stand-in for the Unity engine: frame time, driven by Host.step and timeScale.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        internal static double scaledTotal;
        internal static double unscaledTotal;

        // The fixed host step times timeScale.
        public static float deltaTime
        {
            get { return Host.step * scale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Host.step; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        // Scaled seconds since Host.Reset.
        public static float time
        {
            get { return (float)scaledTotal; }
        }

        public static int frameCount
        {
            get { return Host.frameCount; }
        }

        internal static void Reset()
        {
            scale = 1f;
            scaledTotal = 0.0;
            unscaledTotal = 0.0;
        }
    }
}
