// Stand-in for the Unity engine: unloading a scene built through the host's scene table.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Destroys (at the end of the frame) every scene object created while that scene was being built.
        public static bool UnloadScene(string sceneName)
        {
            List<GameObject> victims = new List<GameObject>();
            foreach (GameObject go in Host.AllObjects())
            {
                Transform parent = go.transform.parent;
                if (go.sceneName == sceneName && go.InScene && (parent == null || parent.gameObject.sceneName != sceneName))
                {
                    victims.Add(go);
                }
            }
            foreach (GameObject go in victims)
            {
                Object.Destroy(go);
            }
            return victims.Count > 0;
        }
    }
}
