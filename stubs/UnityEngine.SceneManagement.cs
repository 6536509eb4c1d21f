// Stand-in for Unity's UnityEngine.SceneManagement: one scene is loaded at a time; loading one
// drops the objects of the current scene and asks the host (sceneLoaded) to build the new one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static Scene s_ActiveScene;

        /// <summary>
        /// Raised once the named scene is active, for the host to build its objects.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => s_ActiveScene;

        public static void LoadScene(string _sceneName)
        {
            s_Objects.Clear();
            s_ActiveScene = new Scene { name = _sceneName };
            sceneLoaded?.Invoke(s_ActiveScene);
        }
    }
}
