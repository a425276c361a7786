// Stands in for the Unity engine's SceneManager: scenes are builders the start registers by name; a load takes effect at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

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
    static List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();

    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    internal static bool Has(string name) => name != null && scenes.ContainsKey(name);

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { LoadSceneAsync(sceneName, mode); }

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (!Has(sceneName))
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }
        var op = new AsyncOperation();
        pending.Add((sceneName, mode, op));
        return op;
    }

    public static AsyncOperation UnloadSceneAsync(string sceneName)
    {
        if (!loaded.Remove(sceneName))
            return null;
        Kill(sceneName);
        return new AsyncOperation { isDone = true };
    }

    public static Scene GetSceneByName(string name) => new Scene(name, loaded.Contains(name));
    public static Scene GetActiveScene() => new Scene(active, loaded.Contains(active));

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
            p.op.isDone = true;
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
