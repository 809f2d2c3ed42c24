// Stand-in for the Unity engine: scene loading through the host's scene table, and Quit.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        private static readonly List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>>();

        // The name of the last scene loaded.
        public static string loadedLevelName { get; internal set; }

        public static bool isPlaying
        {
            get { return true; }
        }

        // Queues the scene's builder (Host.scenes[name]); it runs at the end of the frame, and the
        // operation is done from then on. The new objects are added to the running scene.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            if (!Host.scenes.ContainsKey(levelName))
            {
                System.Console.Error.WriteLine("Error: Scene '" + levelName + "' is not in Host.scenes.");
            }
            AsyncOperation op = new AsyncOperation();
            pending.Add(new KeyValuePair<string, AsyncOperation>(levelName, op));
            return op;
        }

        // Loads a scene at once (used by the host).
        internal static void LoadLevelNow(string levelName)
        {
            System.Action builder;
            if (!Host.scenes.TryGetValue(levelName, out builder))
            {
                return;
            }
            string previous = Host.buildingScene;
            Host.buildingScene = levelName;
            try
            {
                builder();
            }
            finally
            {
                Host.buildingScene = previous;
            }
            loadedLevelName = levelName;
        }

        internal static void FinishPendingLoads()
        {
            while (pending.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = pending[0];
                pending.RemoveAt(0);
                LoadLevelNow(load.Key);
                load.Value.done = true;
            }
        }

        public static void Quit()
        {
            Host.quit = true;
        }

        internal static void Reset()
        {
            pending.Clear();
            loadedLevelName = null;
        }
    }
}
