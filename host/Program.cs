/*
 * Runs the game's start-up flow with no real engine. It sets the streaming and writable folders
 * and registers a builder for each scene, which creates that scene's objects and wires its UI
 * components. It then loads Install and steps EngineLoop one frame at a time. A GAMEPLAY_READY
 * listener sends the flow on to Login through Transition, and a LOADSCENE_END listener sets the
 * flag that stops the loop. The static UI fields are set by the scene builders and read by Screen.
 * The process returns 0 when LOADSCENE_END arrives within FrameLimit frames and 1 otherwise.
 */
using System;
using System.IO;
using GameCore;
using GameDLL;
using LuaInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the Unity player: builds the scenes the game's scene files would hold, loads "Install" and
// runs frames until LOADSCENE_END, printing what the screen shows when it changes.
static class Program
{
    /// <summary>
    /// Upper bound on frames, so a flow that never sends LOADSCENE_END still stops, with exit code
    /// 1.
    /// </summary>
    const int FrameLimit = 3000;

    /// <summary>
    /// These stay null until the Install or Loading builder has run, and Screen checks that before
    /// reading them.
    /// </summary>
    static Text sInstallText;
    static Image sInstallFill;
    static CanvasGroup sInstallCanvas;
    static Slider sLoadingBar;
    static Text sLoadingText;
    static Text sLoadingValue;

    static int Main(string[] args)
    {
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        // A first command-line argument, if given, replaces the default writable folder under the
        // program's folder.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "PersistentData");
        Directory.CreateDirectory(Application.persistentDataPath);
        Console.WriteLine("writable folder: " + Application.persistentDataPath);
        // The builders are registered before any scene is loaded by name.
        RegisterScenes();

        // Set inside the LOADSCENE_END handler through the closure; the frame loop tests it before
        // each frame.
        bool ended = false;
        // Both listeners are added before Install loads, so events sent during the first frames
        // reach them.
        MsgDispatcher.AddEventListener(GlobalEventType.GAMEPLAY_READY, a =>
        {
            // The game's Lua flow: on to the login scene through the transition scene.
            Console.WriteLine("[host] GAMEPLAY_READY: loading Login through Transition");
            LoadScene.nextSceneName = "Login";
            SceneManager.LoadScene("Transition");
        });
        MsgDispatcher.AddEventListener(GlobalEventType.LOADSCENE_END, a =>
        {
            Console.WriteLine("[host] LOADSCENE_END scene {0} ret {1} info {2}", a[0], a[1], a[2]);
            ended = true;
        });

        SceneManager.LoadScene("Install");
        string shown = "";
        // The loop ends right after the frame in which LOADSCENE_END was handled, or after
        // FrameLimit frames.
        for (int frame = 1; frame <= FrameLimit && !ended; frame++)
        {
            EngineLoop.RunFrame();
            string screen = Screen();
            // Only changes are printed. The assignment inside the call records the new text, so a
            // run of identical frames prints once.
            if (screen != shown)
                Console.WriteLine("[screen] frame {0}: {1}", frame, shown = screen);
        }
        if (!ended)
            Console.WriteLine("[host] no LOADSCENE_END after {0} frames", FrameLimit);
        return ended ? 0 : 1;
    }

    /// <summary>
    /// Joins the parts for whichever UI sets exist. Each value is printed with two decimals, so a
    /// fill of 0.5 shows as 0.50.
    /// </summary>
    static string Screen()
    {
        string screen = "";
        if (sInstallText != null)
            screen += string.Format("install {0} fill {1:0.00} alpha {2:0.00}  ", sInstallText.text, sInstallFill.fillAmount, sInstallCanvas.alpha);
        if (sLoadingBar != null)
            screen += string.Format("loading bar {0:0.00} '{1}' '{2}'", sLoadingBar.value, sLoadingText.text, sLoadingValue.text);
        return screen;
    }

    /// <summary>
    /// Makes a named child of parent, keeping its local transform (worldPositionStays false), and
    /// returns the new component added to it.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static void RegisterScenes()
    {
        // The same component references go to the install script and to the static fields, so
        // Screen shows what the script writes.
        SceneManager.RegisterScene("Install", () =>
        {
            GameObject canvas = new GameObject("InstallCanvas");
            FirstInstallScript install = new GameObject("FirstInstall").AddComponent<FirstInstallScript>();
            install.installCanvas = canvas;
            install.canvasGroup = sInstallCanvas = canvas.AddComponent<CanvasGroup>();
            install.progressTxt = sInstallText = Child<Text>(canvas, "ProgressText");
            install.progressValue = sInstallFill = Child<Image>(canvas, "ProgressValue");
        });
        SceneManager.RegisterScene("Loading", () =>
        {
            new GameObject("LuaClient").AddComponent<LuaClient>();
            // The preload lists name this object as their bootRoot.
            new GameObject("UIRoot").AddComponent<GUIRoot>();
            GameObject canvas = new GameObject("LoadingCanvas");
            LoadingScript loading = canvas.AddComponent<LoadingScript>();
            loading.m_LoadingProgress = sLoadingBar = Child<Slider>(canvas, "LoadingProgress");
            loading.m_LoadingText = sLoadingText = Child<Text>(canvas, "LoadingText");
            loading.m_ProgressValueText = sLoadingValue = Child<Text>(canvas, "ProgressValueText");
        });
        // Transition holds only a LoadScene object, and Login holds a single empty object.
        SceneManager.RegisterScene("Transition", () => new GameObject("LoadScene").AddComponent<LoadScene>());
        SceneManager.RegisterScene("Login", () => new GameObject("Login"));
    }
}
