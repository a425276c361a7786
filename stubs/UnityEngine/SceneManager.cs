// Stands in for the Unity engine's SceneManager: scenes are builders the start registers by name; a load takes effect at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        internal const string DontDestroy = "DontDestroyOnLoad";
        internal static string building, active = "";
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<string> loaded = new HashSet<string>();
        static List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static bool Has(string name) => name != null && scenes.ContainsKey(name);

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Has(sceneName))
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else
                pending.Add((sceneName, mode));
        }

        /// <summary>
        /// Unloads at once and returns nothing; in Unity this returns an AsyncOperation and the
        /// unload completes over later frames.
        /// </summary>
        public static void UnloadSceneAsync(string sceneName)
        {
            if (loaded.Remove(sceneName))
                Kill(sceneName);
        }

        public static Scene GetSceneByName(string name) => new Scene(loaded.Contains(name));

        static void Kill(string scene)
        {
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (g.transform.p == null && (scene == null ? g.sceneName != DontDestroy && (g.hideFlags & HideFlags.DontSaveInBuild) == 0 : g.sceneName == scene))
                    EngineLoop.Kill(g);
        }

        internal static void LoadPending()
        {
            var list = pending.ToArray();
            pending.Clear();
            foreach (var p in list)
            {
                if (p.mode == LoadSceneMode.Single)
                {
                    Kill(null);
                    loaded.Clear();
                    active = p.name;
                }
                loaded.Add(p.name);
                building = p.name;
                try
                {
                    scenes[p.name]();
                }
                finally
                {
                    building = null;
                }
            }
        }

        internal static void Clear()
        {
            scenes.Clear();
            loaded.Clear();
            pending.Clear();
            active = "";
            building = null;
        }
    }
}
