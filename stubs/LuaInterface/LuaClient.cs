// Replaces tolua's LuaClient over KeraLua: makes the main Lua state, binds it and runs the main script.
namespace LuaInterface
{
    using System.IO;
    using UnityEngine;

    public class LuaClient : MonoBehaviour
    {
        static LuaState mainState;

        static public LuaState GetMainState()
        {
            return mainState;
        }

        protected virtual void Awake()
        {
            mainState = new LuaState();
            LuaBinder.Bind(mainState);
            mainState.DoFile(Path.Combine(Application.streamingAssetsPath, "Lua", "main.lua"));
        }
    }
}
