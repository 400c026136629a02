/*
 * Loads the scene named in GameSettings additively on Start, makes it the active scene and then
 * starts LifeCycleManager initialisation; in simulate mode it skips the load and starts
 * initialisation directly. Loading and unloading each run in a coroutine that reports the scene to
 * LifeCycleManager before running the caller's callback, so callbacks see the lifecycle already
 * notified. Reload kills tweens, resets the time scale, then unloads and loads again, with the
 * unload ending the core loop before the new load starts.
 */
namespace LorvaTor
{
    using DG.Tweening;
    using Sirenix.OdinInspector;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    [ExecutionOrder(-1)]
    public abstract class GameSceneManagerBase : LifeCycleAttacher, ISceneEvents
    {
        /// <summary>
        /// When true, progress messages are logged through Debug.LogErrorFormat, so they appear as
        /// errors in the console.
        /// </summary>
        public bool IsSceneDebuggingEnabled = false;
        /// <summary>
        /// When true, Start calls OnInit_Init at once, so no scene is loaded and neither
        /// OnScene_Loaded nor the load callback runs.
        /// </summary>
        public bool IsOnlySimulateLoad = false;

        /// <summary>
        /// Returns the same -1 given by the ExecutionOrder attribute on the class.
        /// </summary>
        protected override int GetExecutionOrder()
        {
            return -1;
        }

        #region MainScene

        [ShowInInspector]
        public string MainScene { get { return GlobalConfig<GameSettings>.Instance.SceneSelection.AdditiveScene; } }


        void Start()
        {
            if (!IsOnlySimulateLoad)
            {
                LoadMainScene();
            }
            else 
            {
                Singleton<LifeCycleManager>.Instance.OnInit_Init();
            }
        }

        [BoxGroup("Debug")]
        [Button]
        public void LoadMainScene()
        {
            // With no scene name nothing is loaded and OnInit_Init is never reached; the analytics
            // event is sent whether or not debugging is on.
            if (!string.IsNullOrEmpty(MainScene))
            {
                LoadScene(MainScene, LoadSceneMode.Additive, false, OnMainSceneLoaded);
            }
            else
            {
                if (IsSceneDebuggingEnabled)
                {
                    Debug.LogErrorFormat("{0}: {1}, MainScene is Null", name, nameof(LoadMainScene));
                }

                AnalyticsManager.LogEventCritical("MainScene is Null", "None");
            }
        }

        void OnMainSceneLoaded()
        {
            // Making the loaded additive scene active means objects created afterwards go into it;
            // initialisation starts only after that.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(MainScene));
            Singleton<LifeCycleManager>.Instance.OnInit_Init();
        }

        [BoxGroup("Debug")]
        [Button]
        public void UnLoadMainScene()
        {
            UnLoadScene(MainScene, false, OnMainSceneUnloaded);
        }

        void OnMainSceneUnloaded()
        {
            Singleton<LifeCycleManager>.Instance.OnCoreLoop_End();
        }


        [BoxGroup("Debug")]
        [Button]
        public void ReloadMainScene()
        {
            if (IsSceneDebuggingEnabled)
            {
                Debug.LogErrorFormat("SCENE RELOAD STARTED: {0}", MainScene);
            }
            
           // Tweens are killed first so none keep driving objects from the scene about to be
           // unloaded. Time scale is restored, as in a soft restart, since a paused game has it at 0.
           DOTween.KillAll(false);
           Time.timeScale = 1.0f;
            // UnLoadMainScene passes false, so its coroutine runs through the unload callback,
            // ending the core loop, before LoadMainScene starts the new load in this same call.
            UnLoadMainScene();
            LoadMainScene();
        }

        protected void LoadScene(string i_SceneName, LoadSceneMode i_LoadSceneMode, bool i_IsAsync, System.Action i_OnSceneLoadedCallback = null)
        {
            if (IsSceneDebuggingEnabled)
            {
                Debug.LogErrorFormat("SCENE LOADED STARTED: {0}", i_SceneName);
            }
            
            StartCoroutine(LoadSceneCoroutine(i_SceneName, i_LoadSceneMode, i_IsAsync, i_OnSceneLoadedCallback));
        }


        private IEnumerator LoadSceneCoroutine(string i_SceneName, LoadSceneMode i_LoadSceneMode, bool i_IsAsync, System.Action i_OnSceneLoadedCallback = null)
        {
            if (i_IsAsync)
            {
                AsyncOperation ao = SceneManager.LoadSceneAsync(i_SceneName, i_LoadSceneMode);
                while (!ao.isDone)
                    yield return null;
            }
            else
            {
                // LoadScene completes in the next frame, so the yield below is what lets
                // GetSceneByName and SetActiveScene find the loaded scene.
                SceneManager.LoadScene(i_SceneName, i_LoadSceneMode);
                yield return null;
            }

            OnScene_Loaded(SceneManager.GetSceneByName(i_SceneName), i_LoadSceneMode);

            i_OnSceneLoadedCallback.InvokeSafe();
        }

        public void OnScene_Loaded(Scene i_Scene, LoadSceneMode i_LoadSceneMode)
        {
            Singleton<LifeCycleManager>.Instance.OnScene_Loaded(i_Scene, i_LoadSceneMode);

            if (IsSceneDebuggingEnabled)
            {
                Debug.LogErrorFormat("SCENE LOADED FINISHED: {0}", i_Scene.name);
            }
        }

        protected void UnLoadScene(string i_SceneName, bool i_IsAsync, System.Action i_OnSceneUnLoadedCallback = null)
        {
            if (IsSceneDebuggingEnabled)
            {
                Debug.LogErrorFormat("SCENE UNLOADED STARTED: {0}", i_SceneName);
            }
            
            StartCoroutine(UnLoadSceneCoroutine(i_SceneName, i_IsAsync, i_OnSceneUnLoadedCallback));
        }

        private IEnumerator UnLoadSceneCoroutine(string i_SceneName, bool i_IsAsync, System.Action i_OnSceneUnLoadedCallback = null)
        {
            // The unload is started in both modes; only the async mode waits for it, while the
            // other mode notifies and calls back in the same frame.
            AsyncOperation ao = SceneManager.UnloadSceneAsync(i_SceneName);

            if (i_IsAsync)
            {
                while (!ao.isDone)
                    yield return null;
            }

            OnScene_UnLoaded(SceneManager.GetSceneByName(i_SceneName));
            i_OnSceneUnLoadedCallback.InvokeSafe();

            yield return null;
        }

        public void OnScene_UnLoaded(Scene i_Scene)
        {
            if (IsSceneDebuggingEnabled)
            {
                Debug.LogErrorFormat("SCENE UNLOADED FINISHED: {0}", i_Scene.name);
            }

            Singleton<LifeCycleManager>.Instance.OnScene_UnLoaded(i_Scene);
        }

        #endregion
    }

}
