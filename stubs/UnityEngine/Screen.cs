// Stand-in for the Unity engine: the screen size in pixels (1280x720).
namespace UnityEngine
{
    public static class Screen
    {
        internal static int screenWidth = 1280;
        internal static int screenHeight = 720;

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }
    }
}
