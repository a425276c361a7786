// Replaces tolua's LuaDLL over KeraLua: the stack calls the wraps make; errors are handed back, never raised from C#.
namespace LuaInterface
{
    using System;
    using System.Reflection;
    using KeraLua;

    public static class LuaDLL
    {
        static public int lua_gettop(IntPtr luaState)
        {
            return Lua.FromIntPtr(luaState).GetTop();
        }

        static public double luaL_checknumber(IntPtr luaState, int stackPos)
        {
            Lua l = Lua.FromIntPtr(luaState);
            if (!l.IsNumber(stackPos))
                throw ToLua.ArgError(luaState, stackPos, "number");
            return l.ToNumber(stackPos);
        }

        static public void lua_pushboolean(IntPtr luaState, bool value)
        {
            Lua.FromIntPtr(luaState).PushBoolean(value);
        }

        static public void lua_pushnumber(IntPtr luaState, double number)
        {
            Lua.FromIntPtr(luaState).PushNumber(number);
        }

        static public void lua_pushstring(IntPtr luaState, string str)
        {
            Lua.FromIntPtr(luaState).PushString(str);
        }

        // Pushes the message and answers -1: the Lua side of the registered function raises it.
        static public int luaL_throw(IntPtr luaState, string message)
        {
            lua_pushstring(luaState, message);
            return -1;
        }

        static public int toluaL_exception(IntPtr L, Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            return luaL_throw(L, e.Message);
        }
    }
}
