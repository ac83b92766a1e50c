/*
 * Tracks the previous, current and next scenes as SceneList values, which double as build indices.
 * ChangeScene records the target and then either loads the Loading scene, leaving ChangeNextScene
 * to load the target asynchronously, or loads the target directly. _curScene changes only through
 * CompleteLoading, so preScene reports the scene of the last completed load. curScene, by
 * contrast, reads the active scene's build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QUADABEX
{
    public static class SceneChanger
    {
        private static SceneList _preScene = SceneList.None;
        private static SceneList _curScene = SceneList.None;
        private static SceneList _nextScene = SceneList.None;

        public static SceneList preScene
        {
            get
            {
                return _preScene;
            }
        }

        public static SceneList nextScene
        {
            get
            {
                return _nextScene;
            }
        }

        public static SceneList curScene
        {
            get
            {
                return (SceneList)SceneManager.GetActiveScene().buildIndex;
            }
        }

        public static void ChangeScene(SceneList nextScene, bool isLoading = true)
        {
            _preScene = _curScene;
            _nextScene = nextScene;

            if (isLoading)
            {
                // The target is not loaded here; it waits in _nextScene for ChangeNextScene.
                UnityEngine.SceneManagement.SceneManager.LoadScene((int)SceneList.Loading);
            }
            else
            {
                // In a direct load, _curScene is updated before LoadScene runs.
                CompleteLoading();
                UnityEngine.SceneManagement.SceneManager.LoadScene((int)_nextScene);
            }



            Debug.LogWarning("Start Loading Scene : " + _nextScene);
        }

        public static AsyncOperation ChangeNextScene()
        {
            Debug.LogWarning("_nextScene : " + _nextScene);
            AsyncOperation operation = null;
            operation = SceneManager.LoadSceneAsync((int)_nextScene);
            return operation;
        }

        public static void CompleteLoading()
        {
            _curScene = _nextScene;
        }
    }
}
