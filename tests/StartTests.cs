/*
 * Drives the game's startup flow through a stepped engine loop. Registered scene builders assemble
 * the install, loading, transition and login scenes from bare game objects; each test loads one
 * and steps frames until a condition holds. The constructor resets the loop, points streaming
 * assets at the build output and persistent data at a private temp folder, and zeroes both install
 * version statics. It also subscribes to the log and to GAMEPLAY_READY and LOADSCENE_END, and
 * Dispose undoes those subscriptions. Because GAMEPLAY_READY chains into Transition aimed at
 * Login, a single Install load can run through to LOADSCENE_END, whose arguments land in sceneEnd.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AssetBundleBuilder;
using Common;
using GameCore;
using GameDLL;
using GameState;
using Helpers;
using LuaInterface;
using UnityCommon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per test instance gives each test its own persistent data folder, which Dispose
    /// deletes.
    /// </summary>
    readonly string temp = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Only the message text of each log entry is kept, so assertions match whole messages or
    /// prefixes.
    /// </summary>
    readonly List<string> logs = new List<string>();
    readonly Application.LogCallback onLog;
    /// <summary>
    /// Held so Dispose can remove the very delegate instances that were added.
    /// </summary>
    readonly MsgDispatcher.EventHandler onReady, onEnd;
    LoadingScript loading;
    bool ready;
    /// <summary>
    /// Arguments of the last LOADSCENE_END; it stays null until one arrives, which is why tests
    /// wait on it being non-null.
    /// </summary>
    object[] sceneEnd;

    // The scenes as host/ builds them; GAMEPLAY_READY plays the Lua flow into "Login".
    public StartTests()
    {
        EngineLoop.Reset();
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.persistentDataPath = Path.Combine(temp, "data");
        // With both versions at zero they compare equal; the later-start test raises them to 1 and
        // 2 to reach the partial reinstall path.
        FirstInstallScript.sWritablePathVersion = 0;
        FirstInstallScript.sAppVersion = 0;
        // The lambda is stored in onLog so the same instance can be unsubscribed in Dispose.
        Application.logMessageReceived += onLog = (c, s, t) => logs.Add(c);
        MsgDispatcher.AddEventListener(GlobalEventType.GAMEPLAY_READY, onReady = a =>
        {
            ready = true;
            LoadScene.nextSceneName = "Login";
            SceneManager.LoadScene("Transition");
        });
        MsgDispatcher.AddEventListener(GlobalEventType.LOADSCENE_END, onEnd = a => sceneEnd = a);
        // Each builder creates the objects and fills the serialized fields that the scene's script
        // expects.
        SceneManager.RegisterScene("Install", () =>
        {
            var install = new GameObject("FirstInstall").AddComponent<FirstInstallScript>();
            install.installCanvas = new GameObject("InstallCanvas");
            install.canvasGroup = install.installCanvas.AddComponent<CanvasGroup>();
            install.progressTxt = new GameObject("ProgressText").AddComponent<Text>();
            install.progressValue = new GameObject("ProgressValue").AddComponent<Image>();
        });
        // Tests that check only the install re-register this scene with an empty builder, so
        // loading never starts and the flow stops there.
        SceneManager.RegisterScene("Loading", () =>
        {
            new GameObject("LuaClient").AddComponent<LuaClient>();
            new GameObject("UIRoot").AddComponent<GUIRoot>();
            loading = new GameObject("LoadingCanvas").AddComponent<LoadingScript>();
            loading.m_LoadingProgress = new GameObject("LoadingProgress").AddComponent<Slider>();
            loading.m_LoadingText = new GameObject("LoadingText").AddComponent<Text>();
            loading.m_ProgressValueText = new GameObject("ProgressValueText").AddComponent<Text>();
        });
        SceneManager.RegisterScene("Transition", () => new GameObject("LoadScene").AddComponent<LoadScene>());
        SceneManager.RegisterScene("Login", () => new GameObject("Login"));
    }

    public void Dispose()
    {
        Application.logMessageReceived -= onLog;
        MsgDispatcher.RemoveEventListener(GlobalEventType.GAMEPLAY_READY, onReady);
        MsgDispatcher.RemoveEventListener(GlobalEventType.LOADSCENE_END, onEnd);
        if (Directory.Exists(temp))
            Directory.Delete(temp, true);
    }

    /// <summary>
    /// Steps at most limit frames, stopping early once done is true, then asserts done so a stuck
    /// flow fails instead of hanging; done is evaluated once more after the loop, so side effects
    /// inside it run an extra time.
    /// </summary>
    static void RunUntil(Func<bool> done, int limit = 500)
    {
        for (int i = 0; i < limit && !done(); i++)
            EngineLoop.RunFrame();
        Assert.True(done());
    }

    /// <summary>
    /// The preload UI bundle in the writable bundle folder; its presence shows that install copied
    /// the bundles.
    /// </summary>
    static string Bundle => Path.Combine(GamePath.WritableAssetBundlePath, "preload_ui.ab");

    /// <summary>
    /// One frame runs first, then frames run until the Loading scene reports loaded, the point
    /// where install has handed over.
    /// </summary>
    void Install()
    {
        SceneManager.LoadScene("Install");
        EngineLoop.RunFrame();
        RunUntil(() => SceneManager.GetSceneByName("Loading").isLoaded);
    }

    [Fact]
    public void FirstStartInstallsIntoAnEmptyFolderAndReachesLogin()
    {
        var shown = new List<string>();
        SceneManager.LoadScene("Install");
        // Samples the progress text on every frame while waiting, so the last entry shows what was
        // displayed when the flow ended.
        RunUntil(() =>
        {
            var text = GameObject.Find("ProgressText");
            if (text != null)
                shown.Add(text.GetComponent<Text>().text);
            return sceneEnd != null;
        });
        Assert.Contains("UpdateManager.FullReInstall", logs);
        Assert.Equal("100%", shown[^1]);
        Assert.True(File.Exists(Path.Combine(GamePath.WritablePath, "config/lookup/spritealtas.bytes")));
        Assert.True(File.Exists(Bundle));
        Assert.Equal(1, AppDataModel.GetVersionJsonByKey("INSTALL_FLAG"));
        Assert.Equal(1, AppDataModel.GetVersionJsonByKey("UnityEngine.version"));
        // The end event's arguments for a completed load of Login.
        Assert.Equal(new object[] { 0, true, "Login" }, sceneEnd);
        Assert.True(SceneManager.GetSceneByName("Login").isLoaded);
        // UnityEngine.Object converts to bool as alive, so this checks that the language component
        // exists.
        Assert.True(LangComponent.Instance);
        Assert.Equal("星期一", Lang.Monday);
    }

    [Fact]
    public void InstallCanvasFadesOutInHalfASecondThenGoes()
    {
        // An empty Loading builder keeps the flow from moving past install, so the fade can be
        // watched on its own.
        SceneManager.RegisterScene("Loading", () => { });
        Install();
        CanvasGroup canvas = GameObject.Find("InstallCanvas").GetComponent<CanvasGroup>();
        // Just after Loading is loaded the fade has barely begun: alpha is between 0.85 and 1.
        Assert.InRange(canvas.alpha, 0.85f, 1f);
        EngineLoop.RunFrames(24);
        Assert.Equal(0f, canvas.alpha);
        // Fully faded but not yet destroyed; six more frames later the canvas counts as destroyed.
        Assert.True(canvas);
        EngineLoop.RunFrames(6);
        Assert.False(canvas);
    }

    [Fact]
    public void LaterStartsCleanAndCopyOrReinstallPartly()
    {
        SceneManager.RegisterScene("Loading", () => { });
        Install();
        // A stray file in the bundle folder shows whether a later start cleans that folder.
        string stray = Path.Combine(GamePath.WritableAssetBundlePath, "old.ab");
        File.WriteAllText(stray, "");
        logs.Clear();
        Install();
        // A second start with unchanged versions cleans the folder rather than running a full
        // reinstall, and the stray file is gone.
        Assert.Contains("FileHelper.CleanupDirectory", logs);
        Assert.DoesNotContain("UpdateManager.FullReInstall", logs);
        Assert.False(File.Exists(stray));
        Assert.True(File.Exists(Bundle));

        // An overwriting install whose package is newer than the writable folder.
        FirstInstallScript.sWritablePathVersion = 1;
        FirstInstallScript.sAppVersion = 2;
        logs.Clear();
        Install();
        // With the writable version below the app version, the partial reinstall runs and the
        // folder is not cleaned.
        Assert.Contains("UpdateManager.PartialReInstall", logs);
        Assert.DoesNotContain("FileHelper.CleanupDirectory", logs);
        Assert.True(File.Exists(Bundle));
    }

    [Fact]
    public void MissingListedFileIsLoggedAndDevelopUploadHoldsLoading()
    {
        // Copies the whole streaming assets tree into the temp folder so app.properties can be
        // edited without touching build output.
        string assets = Path.Combine(temp, "StreamingAssets");
        foreach (string f in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
            FileHelper.SaveBytes(Path.Combine(assets, Path.GetRelativePath(Application.streamingAssetsPath, f)), File.ReadAllBytes(f));
        // The bundle list mixes a file that does not exist with entries written with a leading
        // slash; develop mode is switched on along with an upload URL.
        File.AppendAllText(Path.Combine(assets, "app.properties"),
            "\ninstall_bundles=/config.zip,missing.ab,preload_ui.ab,/root.txt\ndevelop=true\ndevelop_upload_url=http://localhost/upload\n");
        File.WriteAllText(Path.Combine(assets, "root.txt"), "root");
        Application.streamingAssetsPath = assets;
        Install();
        EngineLoop.RunFrames(10);
        // The missing entry is only logged, under a message starting with install_bundles; install
        // still finishes and sets INSTALL_FLAG.
        Assert.Contains(logs, l => l.StartsWith("install_bundles") && l.Contains("missing.ab"));
        Assert.True(File.Exists(Bundle));
        // root.txt, although listed with a leading slash, lands in the writable bundle folder.
        Assert.Equal("root", File.ReadAllText(Path.Combine(GamePath.WritableAssetBundlePath, "root.txt")));
        Assert.Equal(1, AppDataModel.GetVersionJsonByKey("INSTALL_FLAG"));
        // In develop mode the loading script never logs its start, and after ten more frames the
        // bar still reads zero.
        Assert.DoesNotContain("LoadingScript : start", logs);
        Assert.Equal(0f, loading.m_LoadingProgress.value);
    }

    [Fact]
    public void LoadingFillsTheBarPreloadsAndRemovesItself()
    {
        // What the first install leaves in the writable folder.
        byte[] zip = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "config.zip"));
        // Unzipping config.zip and writing an empty preload bundle recreates a finished install,
        // so Loading can start directly; the callback requires result code 0.
        ResourceHelper.Unzip("config.zip", zip, GamePath.WritablePath, null, code => Assert.Equal(0, code));
        FileHelper.SaveBytes(Bundle, new byte[0]);
        SceneManager.LoadScene("Loading");

        // The bar's target after each frame and after each asset-bundle stage.
        FieldInfo target = typeof(LoadingScript).GetField("progressValue", BindingFlags.NonPublic | BindingFlags.Instance);
        var bar = new List<int>();
        MsgDispatcher.EventHandler sample = a =>
        {
            int v = (int)target.GetValue(loading);
            // Only changes are recorded, so the list holds each distinct step once.
            if (bar.Count == 0 || bar[^1] != v)
                bar.Add(v);
        };
        RunUntil(() =>
        {
            // Sampling starts once the loading script exists and has logged its start; the stage
            // listener is added on the first such frame only, while bar is still empty.
            if (loading is not null && logs.Contains("LoadingScript : start"))
            {
                if (bar.Count == 0)
                    MsgDispatcher.AddEventListener(GlobalEventType.INSTALL_ONPROGRESS, sample);
                sample(null);
            }
            return ready;
        });
        MsgDispatcher.RemoveEventListener(GlobalEventType.INSTALL_ONPROGRESS, sample);
        // The target climbs through these seven values in this order, ending at 100.
        Assert.Equal(new[] { 50, 60, 65, 70, 75, 95, 100 }, bar);
        Assert.Equal(1f, loading.m_LoadingProgress.value);
        Assert.Equal("100%", loading.m_ProgressValueText.text);
        Assert.Equal(Lang.EnterGame + "...", loading.m_LoadingText.text);
        // The script component has destroyed itself while its LoadingCanvas object remains.
        Assert.False(loading);
        Assert.NotNull(GameObject.Find("LoadingCanvas"));

        Transform root = GameObject.Find("UIRoot").transform;
        // Preloading instantiated MainPanel and then LoadingTips under UIRoot, in that order, and
        // both are active.
        Assert.Equal(new[] { "MainPanel(Clone)", "LoadingTips(Clone)" }, new[] { root.GetChild(0).name, root.GetChild(1).name });
        Assert.True(root.GetChild(0).gameObject.activeSelf && root.GetChild(1).gameObject.activeSelf);
        // The sprite config was loaded from the unzipped config, mapping icon_hero to its bundle.
        SpriteData sprites = Singleton<SpriteConfig>.Instance().GetSpriteData();
        Assert.Equal("ui/icons_hero.ab", sprites.Assetbundles[sprites.SpriteIndex["icon_hero"]]);

        // The stage listener was removed with an equal delegate: the install's own progress
        // event (a bundle name first) no longer reaches it.
        MsgDispatcher.SendMessage(GlobalEventType.INSTALL_ONPROGRESS, "config.zip", 0, 2);
    }

    [Fact]
    public void LoadSceneReportsProgressAndEntersTheSceneMap()
    {
        var progress = new List<object[]>();
        MsgDispatcher.EventHandler onProgress = a => progress.Add(a);
        MsgDispatcher.AddEventListener(GlobalEventType.STARTUPSCENE_PROGRESS, onProgress);
        LoadScene.nextSceneName = "Login";
        SceneManager.LoadScene("Transition");
        RunUntil(() => sceneEnd != null);
        MsgDispatcher.RemoveEventListener(GlobalEventType.STARTUPSCENE_PROGRESS, onProgress);
        // The first report for Login is one third; the last carries -1.
        Assert.Equal(new object[] { 1 / 3f, "Login" }, progress[0]);
        Assert.Equal(new object[] { -1f, "Login" }, progress[^1]);
        Assert.Contains("GameModeManager.EnterSceneMap", logs);
        Assert.Equal(new object[] { 0, true, "Login" }, sceneEnd);
        Assert.True(LoadScene.IsSceneReady);
        Assert.True(SceneManager.GetSceneByName("Login").isLoaded);
    }

    [Fact]
    public void UnknownSceneEndsReadyAndASecondLoadSceneIsRefused()
    {
        LoadScene.nextSceneName = "Nowhere";
        SceneManager.LoadScene("Transition");
        RunUntil(() => sceneEnd != null);
        // A scene with no registered builder ends with false as the second argument, yet the
        // loader still reports ready and never enters the scene map.
        Assert.Equal(false, sceneEnd[1]);
        Assert.True(LoadScene.IsSceneReady);
        Assert.DoesNotContain("GameModeManager.EnterSceneMap", logs);

        // A second LoadScene added while one already exists is refused on the next frame with a
        // log message.
        new GameObject("Again").AddComponent<LoadScene>();
        EngineLoop.RunFrame();
        Assert.Contains("duplicated LoadScene", logs);
    }
}
