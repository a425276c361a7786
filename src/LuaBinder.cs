/*
 * Registers the C# wrapper classes with the Lua state, each inside the module for its namespace.
 */
using System;
using LuaInterface;

public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // The outer null module opens first and closes last. Each namespace module is closed
        // before the next one opens.
        L.BeginModule(null);
        L.BeginModule("GameLogic");
        GameLogic_SummonWrap.Register(L);
        L.EndModule();
        L.BeginModule("GameState");
        GameState_GameConfigLoaderWrap.Register(L);
        L.EndModule();
        L.BeginModule("Helpers");
        Helpers_DeviceHelperWrap.Register(L);
        Helpers_IOSSDKHelperWrap.Register(L);
        L.EndModule();
        L.BeginModule("UnityEngine");
        UnityEngine_RectTransformUtilityWrap.Register(L);
        L.EndModule();
        L.EndModule();
    }
}
