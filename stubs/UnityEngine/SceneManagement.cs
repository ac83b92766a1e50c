// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loads by build index; the host builds each scene's roots through SceneManager.onSceneLoad.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public bool isLoaded => true;
    }

    public static class SceneManager
    {
        private static int _activeBuildIndex;

        /// <summary>
        /// Stand-in only: called with the build index after a load destroyed the old scene's roots
        /// (those not marked DontDestroyOnLoad); the host builds the new scene's root objects here.
        /// </summary>
        public static Action<int> onSceneLoad;

        public static Scene GetActiveScene() => new Scene { buildIndex = _activeBuildIndex };

        /// <summary>Loads now: destroys the old roots, records the index, then raises onSceneLoad.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject root in PlayerLoop.Roots().Where(go => !go._dontDestroyOnLoad).ToList())
            {
                PlayerLoop.DestroyNow(root);
            }
            _activeBuildIndex = sceneBuildIndex;
            onSceneLoad?.Invoke(sceneBuildIndex);
        }

        /// <summary>Progress rises over frames to 0.9 and waits there until allowSceneActivation, then the scene loads.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation();
            PlayerLoop.AddSceneLoad(op, () => LoadScene(sceneBuildIndex));
            return op;
        }

        internal static void ResetState()
        {
            _activeBuildIndex = 0;
        }
    }
}
