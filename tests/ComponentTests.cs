/*
 * Drives engine and framework code frame by frame through EngineLoop and checks what it leaves
 * behind: named coroutine tasks that pause, resume, stop, collide on names or follow a bound
 * object, timed waits and loops, a debug graph's bars, a first-wins name table, a build-dependent
 * UI switch, per-platform phone and reboot helpers, and the voice effect. Each test, and each case
 * of the UI switch loop, starts from EngineLoop.Reset. Task outcomes are collected through a bool
 * callback per task, and Logs captures log text so that messages can be asserted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Assets.Scripts.Frame.Helpers;
using Common;
using Framework;
using Helpers;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Records its index and then yields null once per step, so each frame that advances it adds
    /// one entry; with n = 0 it ends on its first advance without adding anything.
    /// </summary>
    static IEnumerator Count(List<int> steps, int n)
    {
        for (int i = 0; i < n; i++)
        {
            steps.Add(i);
            yield return null;
        }
    }

    /// <summary>
    /// Collects only the message text of each log entry raised while act runs; the handler is
    /// removed in finally so that a throwing act leaves no listener behind for later tests.
    /// </summary>
    static List<string> Logs(Action act)
    {
        List<string> lines = new List<string>();
        Application.LogCallback cb = (text, stack, type) => lines.Add(text);
        Application.logMessageReceived += cb;
        try
        {
            act();
        }
        finally
        {
            Application.logMessageReceived -= cb;
        }
        return lines;
    }

    /// <summary>
    /// Passes when the values differ by under 0.01, and shows the actual value on failure.
    /// </summary>
    static void Near(float expected, float actual)
    {
        Assert.True(Math.Abs(expected - actual) < 0.01f, actual.ToString());
    }

    [Fact]
    public void TaskRunsPausesResumesAndStops()
    {
        EngineLoop.Reset();
        CoroutineTaskManager m = CoroutineTaskManager.Instance;
        List<int> steps = new List<int>(), stopped = new List<int>();
        List<bool> results = new List<bool>();
        // The callback gets the task's outcome: true once the enumerator runs out, false when it
        // is stopped, as the asserts below show.
        m.AddTask("a", Count(steps, 5), results.Add);
        EngineLoop.RunFrames(2);
        m.Pause("a");
        // Snapshot taken while paused; five more frames must not move it.
        int held = steps.Count;
        EngineLoop.RunFrames(5);
        Assert.Equal(held, steps.Count);
        m.Resume("a");
        // Ten frames are more than the steps left out of five, so the task finishes and reports
        // true.
        EngineLoop.RunFrames(10);
        Assert.Equal(5, steps.Count);
        Assert.Equal(new[] { true }, results);

        m.AddTask("b", Count(stopped, 100), results.Add);
        EngineLoop.RunFrame();
        // Stopping after one frame reports false, and no step runs afterwards.
        m.Stop("b");
        held = stopped.Count;
        EngineLoop.RunFrames(3);
        Assert.Equal(held, stopped.Count);
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void HeldNameRestartsTheHeldTaskAndBoundTaskEndsWithItsObject()
    {
        EngineLoop.Reset();
        CoroutineTaskManager m = CoroutineTaskManager.Instance;
        List<int> first = new List<int>(), second = new List<int>(), bound = new List<int>();
        List<bool> results = new List<bool>();
        m.AddTask("a", Count(first, 100), results.Add);
        EngineLoop.RunFrame();
        // A second AddTask under the live name "a" is refused: it logs the duplicate-name message
        // and reports false, and its enumerator never runs, while the first goes on one step per
        // frame.
        List<string> logs = Logs(() => m.AddTask("a", Count(second, 100), results.Add));
        Assert.Contains("[添加新任务] 任务重名:a！", logs);
        Assert.Equal(new[] { false }, results);
        int held = first.Count;
        EngineLoop.RunFrames(3);
        Assert.Equal(held + 3, first.Count);
        Assert.Empty(second);

        // A started task built under a held name is stopped and leaves the held one in place.
        m.AddTask(new CoroutineTaskManager.CoroutineTask("a", Count(second, 100), results.Add));
        EngineLoop.RunFrames(2);
        // second holds the single entry from the constructed task's one step.
        Assert.Single(second);
        Assert.Empty(Logs(() => m.Stop("a")));
        // None of these four tasks ran to its end, so every result so far is false.
        Assert.Equal(new[] { false, false, false, false }, results);

        // A task that ends as it is added frees its name.
        m.AddTask("n", null, results.Add);
        Assert.Empty(Logs(() => m.AddTask("n", Count(bound, 1), results.Add)));

        GameObject go = new GameObject("bound");
        // The fourth argument ties the task to go, so destroying go ends it.
        m.AddTask("b", Count(bound, 100), results.Add, go);
        EngineLoop.RunFrame();
        UnityEngine.Object.Destroy(go);
        EngineLoop.RunFrames(2);
        // The three new results are true from the null task ending as it was added, true from the
        // one-step task under "n", and false from the task whose object was destroyed.
        Assert.Equal(new[] { false, false, false, false, true, true, false }, results);
    }

    [Fact]
    public void WaitsLoopsAndStopAll()
    {
        EngineLoop.Reset();
        CoroutineTaskManager m = CoroutineTaskManager.Instance;
        int waited = 0, stoppedFirst = 0, loops = 0;
        // With a 0.5 second wait, 20 frames of engine time fall short and 35 reach it, so the
        // callback runs exactly once in between.
        m.WaitForSeconds(() => waited++, 0.5f);
        // Stop on the returned handle cancels this wait before it ever fires.
        m.WaitForSeconds(() => stoppedFirst++, 0.5f).Stop();
        // The loop's action runs three times in all, matching the last argument.
        m.DoLoopForSeconds(0, 0.1f, () => loops++, 3);
        EngineLoop.RunFrames(20);
        Assert.Equal(0, waited);
        EngineLoop.RunFrames(15);
        Assert.Equal(1, waited);
        Assert.Equal(0, stoppedFirst);
        Assert.Equal(3, loops);

        List<int> steps = new List<int>();
        List<bool> results = new List<bool>();
        // The empty unnamed task finishes as it is added and reports true; StopAll then stops x
        // and y, each reporting false, and none of them steps again.
        m.AddTask(Count(steps, 0), results.Add);
        m.AddTask("x", Count(steps, 100), results.Add);
        m.AddTask("y", Count(steps, 100), results.Add);
        m.StopAll();
        int held = steps.Count;
        EngineLoop.RunFrames(3);
        Assert.Equal(held, steps.Count);
        Assert.Equal(new[] { true, false, false }, results);
    }

    [Fact]
    public void DebugGraphDrawsABarASampleAndDropsOldOnes()
    {
        EngineLoop.Reset();
        DebugGraphBase g = new GameObject("graph").AddComponent<DebugGraphBase>();
        // TimeLength 1 makes the graph span one second; the frame run next sets the unscaled time
        // that the samples are stamped against.
        g.TimeLength = 1;
        EngineLoop.RunFrame();
        float now = Time.unscaledTime;
        g.Samples.Add(new DebugGraphBase.Sample { timestamp = now - 0.6f, value = 16, color = Color.yellow });
        g.Samples.Add(new DebugGraphBase.Sample { timestamp = now - 0.2f, value = 8, color = Color.green });
        EngineLoop.RunFrame();
        // DrawCalls holds one frame's drawing: two bars here, and one after the older sample
        // expires.
        Assert.Equal(2, GUI.DrawCalls.Count);
        // The expected x positions are 32 × 0.4 = 12.8 and 32 × 0.8 = 25.6, that is one minus each
        // sample's age in a span of 1; heights 2 and 1 follow the 16:8 ratio of the values.
        Near(0.4f * 32, GUI.DrawCalls[0].position.x);
        Near(2, GUI.DrawCalls[0].position.height);
        Assert.Equal(Color.yellow, GUI.DrawCalls[0].color);
        Near(0.8f * 32, GUI.DrawCalls[1].position.x);
        Near(1, GUI.DrawCalls[1].position.height);
        Assert.Equal(Color.green, GUI.DrawCalls[1].color);
        // 25 frames age the yellow sample past the one-second span but not the green one, so
        // yellow leaves both the drawing and the Samples list.
        EngineLoop.RunFrames(25);
        Assert.Single(GUI.DrawCalls);
        Assert.Equal(Color.green, Assert.Single(g.Samples).color);
    }

    [Fact]
    public void NameTableKeepsTheFirstOfAName()
    {
        EngineLoop.Reset();
        GameObject a = new GameObject("nameTableTest");
        a.AddComponent<NameTableHelper>();
        new GameObject("nameTableTest").AddComponent<NameTableHelper>();
        // Of two objects with the same name, the static dictionary keeps the one registered first.
        Assert.Same(a, NameTableHelper.RawDict["nameTableTest"]);
        NameTableHelper.Clear();
        Assert.Empty(NameTableHelper.RawDict);
    }

    [Fact]
    public void ReleaseDebugUISwitchShowsOrHides()
    {
        // Each case is (debug build, hide in release, expected shown): the UI ends up shown only
        // when isDebugBuild equals isReleaseHide, so a debug build with hiding off hides it and a
        // release build with hiding off shows it.
        foreach (var (debug, hide, shown) in new[] { (true, true, true), (false, true, false), (true, false, false), (false, false, true) })
        {
            EngineLoop.Reset();
            Debug.isDebugBuild = debug;
            GameObject ui = new GameObject("ui");
            // Starting from the opposite state makes the assert prove that the controller changed
            // it during the frame.
            ui.SetActive(!shown);
            ReleaseDebugUICtrl c = new GameObject("ctrl").AddComponent<ReleaseDebugUICtrl>();
            c.UIList.Add(ui.transform);
            c.isReleaseHide = hide;
            EngineLoop.RunFrame();
            Assert.Equal(shown, ui.activeSelf);
        }
        Debug.isDebugBuild = true;
    }

    [Fact]
    public void PhoneNativeAnswersPerPlatform()
    {
        EngineLoop.Reset();
        PhoneNativeHelperManager p = PhoneNativeHelperManager.Instance;
        // Through the manager on the test machine, all four memory figures are zero and the IMEI
        // is empty.
        Assert.Equal(0, p.GetROMTotalSpace() + p.GetROMFreeSpace() + p.GetRAMTotalSpace() + p.GetRAMFreeSpace());
        Assert.Equal("", p.GetIMEI());
        // The Android helper's calls show up as log lines prefixed "[Android] " and ending in the
        // Java method name.
        List<string> logs = Logs(() =>
        {
            PhoneNativeHelperAndroid a = new PhoneNativeHelperAndroid();
            a.GetROMFreeSpace();
            a.GetRAMTotalSpace();
            a.GetIMEI();
        });
        Assert.Contains(logs, l => l.StartsWith("[Android] ") && l.EndsWith(".ToolActivity.GetROMFreeSpace()"));
        Assert.Contains(logs, l => l.StartsWith("[Android] ") && l.EndsWith(".ToolActivity.GetRAMTotalSpace()"));
        Assert.Contains(logs, l => l.StartsWith("[Android] ") && l.EndsWith(".ToolActivity.GetIMEI()"));

        // The iOS helper gives a positive RAM total, a free amount within it, zero for both ROM
        // figures, and the engine's device identifier as IMEI.
        PhoneNativeHelperIOS ios = new PhoneNativeHelperIOS();
        long total = ios.GetRAMTotalSpace();
        Assert.True(total > 0);
        Assert.InRange(ios.GetRAMFreeSpace(), 0, total);
        Assert.Equal(0, ios.GetROMTotalSpace() + ios.GetROMFreeSpace());
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, ios.GetIMEI());
    }

    [Fact]
    public void RebootPerPlatform()
    {
        EngineLoop.Reset();
        RuntimePlatform machine = Application.platform;
        RebootHelper.Reboot();
        // On the machine's own platform, Reboot leaves a notice for the player as the last entry.
        Assert.Equal("Reboot只对Android有效", GameInterface.PlayerNotices[^1]);
        Application.platform = RuntimePlatform.Android;
        // On Android, Reboot logs the Java calls it makes, doRestart with 2000 among them.
        List<string> logs = Logs(RebootHelper.Reboot);
        Assert.Contains("[Android] j1.JF9.GetStance()", logs);
        Assert.Contains("[Android] j1.JF9.GetStance.doRestart(2000)", logs);
        Application.platform = RuntimePlatform.IPhonePlayer;
        // quitCalled is cleared first so that the assert shows Reboot on iOS quits the
        // application.
        Application.quitCalled = false;
        RebootHelper.Reboot();
        Assert.True(Application.quitCalled);
        Application.platform = machine;
    }

    [Fact]
    public void PonticelloGivesTheSameSamplesBackAndLeavesNoFiles()
    {
        EngineLoop.Reset();
        byte[] buff = { 1, 2, 3 };
        // Three bytes are not a WAV file, and the very same array instance comes back.
        Assert.Same(buff, PonticelloHelper.Ponticello(buff, 1.2f, 2));

        // Builds a 52-byte WAV: RIFF size 44 (the 36 header bytes after it plus 8 data bytes), PCM
        // format 1, mono, 8000 Hz, byte rate 16000 = 8000 × 1 channel × 2 bytes, block align 2, 16
        // bits, and the four samples 1, 2, 3, 4.
        MemoryStream wav = new MemoryStream();
        BinaryWriter w = new BinaryWriter(wav);
        w.Write(Encoding.ASCII.GetBytes("RIFF"));
        w.Write(44);
        w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        w.Write(16);
        w.Write((short)1);
        w.Write((short)1);
        w.Write(8000);
        w.Write(16000);
        w.Write((short)2);
        w.Write((short)16);
        w.Write(Encoding.ASCII.GetBytes("data"));
        w.Write(8);
        w.Write(new byte[] { 1, 0, 2, 0, 3, 0, 4, 0 });
        RuntimePlatform machine = Application.platform;
        Application.platform = RuntimePlatform.Android;
        // A fresh temp folder as persistentDataPath lets the empty-folder assert check only what
        // this call leaves behind.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        try
        {
            // On Android, the samples come back byte for byte and no file remains in
            // persistentDataPath.
            Assert.Equal(wav.ToArray(), PonticelloHelper.Ponticello(wav.ToArray(), 1.2f, 2));
            Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
        }
        finally
        {
            // Restored in finally so that a failed assert leaves neither the platform changed nor
            // the temp folder behind.
            Application.platform = machine;
            Directory.Delete(Application.persistentDataPath, true);
        }
    }
}
