/*
 * Runs Lua chunks against the main Lua state and checks how C# classes reach it. Helper and loader
 * classes appear as tables, and their calls land in C#. Wrong argument counts or types raise Lua
 * errors that pcall turns into messages. Delegates cross in both directions, Unity objects compare
 * with Unity's equality, and language strings are read from a Lua table behind a C# cache. Each
 * test first calls MainState, which resets the engine loop, points streamingAssetsPath at the
 * StreamingAssets folder beside the test binaries, adds a LuaClient and returns its main state.
 */
using System;
using System.IO;
using GameDLL;
using GameLogic;
using Helpers;
using LuaInterface;
using UnityEngine;
using Xunit;

public class LuaTests
{
    // The main state as LuaClient makes it: bound by LuaBinder, main.lua run.
    static LuaState MainState()
    {
        EngineLoop.Reset();
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        new GameObject("LuaClient").AddComponent<LuaClient>();
        return LuaClient.GetMainState();
    }

    [Fact]
    public void GameConfigLoaderFromLua()
    {
        LuaState L = MainState();
        // Preloaded is a static list, so it is cleared before this test's calls are counted.
        GameState.GameConfigLoader.Preloaded.Clear();
        // With no arguments New builds an instance whose Lua tostring is the full type name; with
        // an argument, pcall gets false and the binder's ctor error text.
        Assert.Equal("GameState.GameConfigLoader", L.DoString<string>("return tostring(GameState.GameConfigLoader.New())"));
        Assert.Equal("false invalid arguments to ctor method: GameState.GameConfigLoader.New",
            L.DoString<string>("local ok, e = pcall(GameState.GameConfigLoader.New, 1) return tostring(ok) .. ' ' .. e"));

        // The two preloads record one line each, in call order, with the width and height printed
        // as 1920x1080.
        L.DoString<object>("GameState.GameConfigLoader.PreloadDeviceLayoutConfig('ui', 'layout', 1920, 1080) GameState.GameConfigLoader.PreloadGameConfig()");
        Assert.Equal(new[] { "DeviceLayout ui layout 1920x1080", "GameConfig" }, GameState.GameConfigLoader.Preloaded);

        // Wrong count or type raises a Lua error that pcall catches; the loader is not reached.
        Assert.Equal("false no overload for method takes '3' arguments | false bad argument #4 (number expected, got table)",
            L.DoString<string>(@"local f = GameState.GameConfigLoader.PreloadDeviceLayoutConfig
                local ok1, e1 = pcall(f, 'ui', 'layout', 1920)
                local ok2, e2 = pcall(f, 'ui', 'layout', 1920, {})
                return tostring(ok1) .. ' ' .. e1 .. ' | ' .. tostring(ok2) .. ' ' .. e2"));
        // Still two: neither failed call reached the loader.
        Assert.Equal(2, GameState.GameConfigLoader.Preloaded.Count);
        // Without pcall, the Lua error comes out in C# as an Exception naming the constructor.
        Assert.Contains("GameConfigLoader.New", Assert.Throws<Exception>(() => L.DoString<object>("GameState.GameConfigLoader.New(1)")).Message);
    }

    [Fact]
    public void SummonsCompareAsUnityObjects()
    {
        LuaState L = MainState();
        // eq goes through Lua's ==, and so through the metatable's equality; same checks that one
        // C# object is pushed as one Lua value carrying the GameLogic.Summon metatable.
        LuaFunction eq = L.DoString<LuaFunction>("return function(a, b) return a == b end");
        LuaFunction same = L.DoString<LuaFunction>("return function(a, b) return rawequal(a, b) and getmetatable(a) == GameLogic.Summon end");
        Summon a = new GameObject("a").AddComponent<Summon>();
        Summon b = new GameObject("b").AddComponent<Summon>();

        Assert.True(same.Invoke<Summon, Summon, bool>(a, a));
        Assert.True(eq.Invoke<Summon, Summon, bool>(a, a));
        Assert.False(eq.Invoke<Summon, Summon, bool>(a, b));

        UnityEngine.Object.Destroy(a.gameObject);
        UnityEngine.Object.Destroy(b.gameObject);
        EngineLoop.RunFrame();
        // After both objects are destroyed, == calls them equal, as Unity's equality treats a
        // destroyed object as null.
        Assert.True(eq.Invoke<Summon, Summon, bool>(a, b));
    }

    [Fact]
    public void IOSSDKHelperFromLua()
    {
        LuaState L = MainState();
        // Trace: Pay calls its failure callback with "gem"; Login with no callbacks adds nothing;
        // Login with two callbacks calls the second with "not signed in"; InitSDK passes back
        // "key"; Logout reports "signed out"; brightness reads 0.5 after SetBrightness(0.5), and
        // RecoverBrightness after a second set returns it to the value read before the first.
        Assert.Equal("fail gem | login not signed in | init key | logout signed out | 0.5 | restored",
            L.DoString<string>(@"local H, r = Helpers.IOSSDKHelper, {}
                local function add(prefix) return function(s) r[#r + 1] = prefix .. ' ' .. s end end
                H.Pay('gem', add('ok'), add('fail'))
                H.Login()
                H.Login(add('signed in'), add('login'))
                H.InitSDK('key', add('init'))
                H.Logout(add('logout'))
                local before = H.GetBrightness()
                H.SetBrightness(0.5)
                r[#r + 1] = H.GetBrightness()
                H.SetBrightness(0.8)
                H.RecoverBrightness()
                r[#r + 1] = H.GetBrightness() == before and 'restored' or 'not restored'
                return table.concat(r, ' | ')"));
        // One argument to Upload matches no overload, a number given for Pay's callback is a bad
        // argument #2, and three nils to Login match no signature.
        Assert.Equal("no overload for method takes '1' arguments | bad argument #2 (function expected, got number) | invalid arguments to method: Helpers.IOSSDKHelper.Login",
            L.DoString<string>(@"local H = Helpers.IOSSDKHelper
                return select(2, pcall(H.Upload, 'file')) .. ' | ' .. select(2, pcall(H.Pay, 'gem', 1)) .. ' | ' .. select(2, pcall(H.Login, nil, nil, nil))"));
    }

    [Fact]
    public void DeviceHelperFromLua()
    {
        LuaState L = MainState();
        // Assigning a Lua function to the static delegate and reading it back gives the same
        // function, and SetCallbacks sets both delegates; ExecCmd and ExecuteReflection return
        // their name with the arguments listed.
        Assert.Equal("true true ExecCmd(a, b) ExecuteReflection(c, m, p, q)", L.DoString<string>(@"local D = Helpers.DeviceHelper
            function f(kind, value) device = kind .. '=' .. value end
            function g(key) pressed = key end
            D.onDeviceEvent = f
            local assigned = rawequal(D.onDeviceEvent, f)
            D.SetCallbacks(f, g)
            return tostring(assigned) .. ' ' .. tostring(rawequal(D.onKeyPressEvent, g)) .. ' ' .. D.ExecCmd('a', 'b') .. ' ' .. D.ExecuteReflection('c', 'm', 'p', 'q')"));

        // Calling the delegates from C# runs the Lua functions, which set the globals device and
        // pressed.
        DeviceHelper.onDeviceEvent("battery", "low");
        DeviceHelper.onKeyPressEvent("back");
        Assert.Equal("battery=low back", L.DoString<string>("return device .. ' ' .. pressed"));

        // A C# delegate reaches Lua as a function calling it; its exception is a Lua error there.
        string key = null;
        DeviceHelper.onKeyPressEvent = k => key = k;
        DeviceHelper.onDeviceEvent = (kind, value) => throw new InvalidOperationException("no " + kind);
        // Trace: the key press reaches the C# lambda, so key becomes "home"; the throwing
        // delegate's message "no battery" is the pcall error; a number for SetCallbacks' second
        // argument is rejected; assigning nil clears the field on the C# side as well.
        Assert.Equal("no battery | bad argument #2 (function expected, got number) | nil", L.DoString<string>(@"local D = Helpers.DeviceHelper
            D.onKeyPressEvent('home')
            local _, e1 = pcall(D.onDeviceEvent, 'battery', 'low')
            local _, e2 = pcall(D.SetCallbacks, f, 1)
            D.onDeviceEvent = nil
            return e1 .. ' | ' .. e2 .. ' | ' .. tostring(D.onDeviceEvent)"));
        Assert.Equal("home", key);
        Assert.Null(DeviceHelper.onDeviceEvent);
    }

    [Fact]
    public void RectTransformUtilityIsAType()
    {
        LuaState L = MainState();
        // A static class still binds as a table with a __tostring function.
        Assert.Equal("table function", L.DoString<string>(
            "return type(UnityEngine.RectTransformUtility) .. ' ' .. type(UnityEngine.RectTransformUtility.__tostring)"));
    }

    [Fact]
    public void LangReadsDayNamesThroughLuaAndCaches()
    {
        LuaState L = MainState();
        LangComponent lang = new GameObject("Lang").AddComponent<LangComponent>();
        // Init runs after the component exists, and Instance must then be that component.
        Language.Init();
        Assert.Same(lang, LangComponent.Instance);

        // Each day name is fetched through the Lua language table.
        Assert.Equal(new[] { "星期一", "星期二", "星期三", "星期四", "星期五", "星期六", "星期日" },
            new[] { Lang.Monday, Lang.Tuesday, Lang.Wednesday, Lang.Thursday, Lang.Friday, Lang.Saturday, Lang.Sunday });
        Assert.Equal("正在進入遊戲", Lang.EnterGame);
        // A key the table lacks gives null rather than an error.
        Assert.Null(LangComponent.GetValue(string.Empty, "C#_Holiday"));

        // Replacing the table in Lua leaves a value already cached unchanged; after ClearAllCahce,
        // Monday is read again from the new table, and Tuesday, which that table lacks, is null.
        L.DoString<object>("Language.Config[''] = { ['C#_Monday'] = 'Mon' }");
        Assert.Equal("星期一", Lang.Monday);
        LangComponent.ClearAllCahce();
        Assert.Equal("Mon", Lang.Monday);
        Assert.Null(Lang.Tuesday);
    }
}
