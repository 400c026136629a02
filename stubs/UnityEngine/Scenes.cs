// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes the host registers and builds in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal sealed class Data
        {
            public string name;
            public int buildIndex;
            public bool isLoaded;
        }

        internal readonly Data m_Data;

        internal Scene(Data data) { m_Data = data; }

        public string name => m_Data?.name;
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;
    }

    public static class SceneManager
    {
        static readonly List<(string name, int buildIndex, Action build)> s_Registered = new List<(string, int, Action)>();
        static readonly List<Scene.Data> s_Loaded = new List<Scene.Data>();
        static Scene.Data s_Active, s_Building, s_DontDestroy;

        internal static void Register(string name, int buildIndex, Action build)
        {
            s_Registered.RemoveAll(r => r.name == name);
            s_Registered.Add((name, buildIndex, build));
        }

        internal static void Clear()
        {
            s_Registered.Clear();
            s_Loaded.Clear();
            s_Active = s_Building = s_DontDestroy = null;
        }

        /// <summary>The scene being built, else the active one (an untitled scene when none is loaded).</summary>
        internal static Scene.Data SceneForNewObject => s_Building ?? s_Active ?? (s_Active = NewScene("", -1));

        internal static Scene.Data DontDestroyScene => s_DontDestroy ?? (s_DontDestroy = new Scene.Data { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true });

        static Scene.Data NewScene(string name, int buildIndex)
        {
            var scene = new Scene.Data { name = name, buildIndex = buildIndex, isLoaded = true };
            s_Loaded.Add(scene);
            return scene;
        }

        /// <summary>
        /// Loads at once, before returning; Unity's LoadScene finishes the load in the next frame,
        /// so until then the old scene's objects still exist.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Load(s_Registered.FirstOrDefault(r => r.name == sceneName), sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Load(s_Registered.FirstOrDefault(r => r.buildIndex == sceneBuildIndex), sceneBuildIndex.ToString(), mode);
        }

        /// <summary>Loads at once; the operation returned is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation { m_IsDone = true };
        }

        /// <summary>Destroys that scene's objects at once; null when it is not loaded.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene.Data scene = s_Loaded.FirstOrDefault(s => s.name == sceneName);
            if (scene == null)
                return null;
            Unload(scene);
            return new AsyncOperation { m_IsDone = true };
        }

        public static Scene GetSceneByName(string name) { return new Scene(s_Loaded.FirstOrDefault(s => s.name == name)); }
        public static Scene GetActiveScene() { return new Scene(s_Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!s_Loaded.Contains(scene.m_Data))
                return false;
            s_Active = scene.m_Data;
            return true;
        }

        static void Load((string name, int buildIndex, Action build) entry, string requested, LoadSceneMode mode)
        {
            if (entry.build == null)
            {
                Debug.LogError("Scene '" + requested + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (Scene.Data loaded in s_Loaded.ToArray())
                    Unload(loaded);
            Scene.Data scene = NewScene(entry.name, entry.buildIndex);
            if (mode == LoadSceneMode.Single || s_Active == null || s_Active.buildIndex < 0)
                s_Active = scene;
            Scene.Data outer = s_Building;
            s_Building = scene;
            EngineHost.s_Deferring++;
            try
            {
                entry.build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = outer;
                EngineHost.s_Deferring--;
            }
            EngineHost.ActivateAll();
        }

        static void Unload(Scene.Data scene)
        {
            foreach (GameObject go in EngineHost.s_All.OfType<GameObject>().Where(g => g.transform.m_Parent is null && g.m_Scene == scene).ToArray())
                EngineHost.DestroyNow(go);
            scene.isLoaded = false;
            s_Loaded.Remove(scene);
            if (s_Active == scene)
                s_Active = s_Loaded.FirstOrDefault();
        }
    }
}
