// Replaces tolua's LuaTable over KeraLua: a Lua table held in the registry.
namespace LuaInterface
{
    using KeraLua;

    public class LuaTable
    {
        LuaState state;
        int reference;

        internal LuaTable(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        public LuaFunction GetLuaFunction(string name)
        {
            Lua l = state.lua;
            l.RawGetInteger(LuaRegistry.Index, reference);
            if (l.GetField(-1, name) != LuaType.Function)
            {
                l.Pop(2);
                return null;
            }
            LuaFunction f = new LuaFunction(state, l.Ref(LuaRegistry.Index));
            l.Pop(1);
            return f;
        }
    }
}
