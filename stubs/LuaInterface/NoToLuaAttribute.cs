// Replaces tolua's NoToLuaAttribute over KeraLua: marks code the binder generator leaves out.
namespace LuaInterface
{
    public class NoToLuaAttribute : System.Attribute
    {
    }
}
