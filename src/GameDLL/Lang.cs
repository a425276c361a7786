/*
 * Supplies localized text. Lang's weekday properties go through LangComponent.GetValue, which
 * caches results per config name and key and calls a Lua function only on a miss. LangComponent
 * acts as a singleton assigned in Awake, and BindLua must have attached the Lua table before the
 * first uncached lookup, because GetLuaFunc reads from it. EnterGame returns a fixed string and
 * skips the lookup.
 */
namespace GameDLL {
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
public static class Lang {
    static public string EnterGame{get{ return "正在進入遊戲"; }}
    /// <summary>
    /// Weekday lookups use the empty config name, so they share one cache bucket.
    /// </summary>
    static public string Monday { get { return LangComponent.GetValue(string.Empty, "C#_Monday"); } }
    static public string Tuesday { get { return LangComponent.GetValue(string.Empty, "C#_Tuesday"); } }
    static public string Wednesday { get { return LangComponent.GetValue(string.Empty, "C#_Wednesday"); } }
    static public string Thursday { get { return LangComponent.GetValue(string.Empty, "C#_Thursday"); } }
    static public string Friday { get { return LangComponent.GetValue(string.Empty, "C#_Friday"); } }
    static public string Saturday { get { return LangComponent.GetValue(string.Empty, "C#_Saturday"); } }
    static public string Sunday { get { return LangComponent.GetValue(string.Empty, "C#_Sunday"); } }
}

public class LangComponent : MonoBehaviour {
    /// <summary>
    /// Set in Awake; a later instance replaces the earlier one.
    /// </summary>
    static public LangComponent Instance;
    LuaTable luaTable;
    /// <summary>
    /// Lua function handles are memoized by name, so each is pulled from the table only once.
    /// </summary>
    Dictionary<string, LuaFunction> luaFunc = new Dictionary<string, LuaFunction>();
    public Dictionary<string, Dictionary<string,string>> Cache = new Dictionary<string, Dictionary<string, string>>();
	void Awake () {
        Instance = this;
	}

    static LuaFunction GetLuaFunc(string name) {
        if (Instance.luaFunc.ContainsKey(name))
            return Instance.luaFunc[name];
        else {
            Instance.luaFunc[name] = Instance.luaTable.GetLuaFunction(name);
            return Instance.luaFunc[name];
        }
    }

    static public void BindLua(string tablename) {
        Instance.luaTable = LuaClient.GetMainState().GetTable(tablename);
    }

    /// <summary>
    /// Clears only the cached strings; the memoized Lua function handles are kept.
    /// </summary>
    static public void ClearAllCahce() {
        Instance.Cache.Clear();
    }

    static public string GetValue(string configName, string key) {
        if (!Instance.Cache.ContainsKey(configName))
            Instance.Cache[configName] = new Dictionary<string, string>();

        if (Instance.Cache[configName].ContainsKey(key))
            return Instance.Cache[configName][key];
        else {
            // On a cache miss the Lua ReadFromLua function is called with the config name and key.
            // Its result, even null, is cached, so each pair reaches Lua once.
            var value = GetLuaFunc("ReadFromLua").Invoke<string, string, string>(configName, key);
            Instance.Cache[configName][key] = value;
            return value;
        }
}
}
}
