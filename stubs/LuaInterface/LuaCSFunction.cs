// Replaces tolua's LuaCSFunction over KeraLua: the signature of a C# function registered into Lua.
namespace LuaInterface
{
    public delegate int LuaCSFunction(System.IntPtr L);
}
