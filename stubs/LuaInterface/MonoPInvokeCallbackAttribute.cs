// Replaces tolua's MonoPInvokeCallbackAttribute over KeraLua: marks a function Lua calls back.
namespace LuaInterface
{
    public class MonoPInvokeCallbackAttribute : System.Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type type)
        {
        }
    }
}
