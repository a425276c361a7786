// Replaces tolua's LuaState over KeraLua: a Lua 5.4 state with the standard libraries, modules, classes and static libs.
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text;
    using KeraLua;

    public class LuaState
    {
        // Lua side: a C# function answers (E, message) for an error and its wrapper raises it, so pcall catches it.
        const string Boot = @"local E, objects = {}, setmetatable({}, {__mode = 'v'})
local function ret(...)
    if rawequal((...), E) then error((select(2, ...)), 2) end
    return ...
end
local function staticlib()
    local get, set = {}, {}
    return setmetatable({}, {get = get, set = set,
        __index = function(t, k) local g = get[k] if g then return g(t) end end,
        __newindex = function(t, k, v) local s = set[k] if s then s(t, v) else rawset(t, k, v) end end})
end
return {E = E, objects = objects, staticlib = staticlib,
    wrap = function(f) return function(...) return ret(f(...)) end end,
    bind = function(f, d) return function(...) return f(d, ...) end end}";

        static Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        // Every delegate handed to Lua stays here, so the GC never frees it.
        static Dictionary<LuaCSFunction, KeraLua.LuaFunction> bridges = new Dictionary<LuaCSFunction, KeraLua.LuaFunction>();
        static readonly KeraLua.LuaFunction gc = Gc;

        internal Lua lua;
        internal Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        internal Dictionary<int, object> objects = new Dictionary<int, object>();
        internal int nextId;
        internal ConditionalWeakTable<Delegate, LuaFunction> origins = new ConditionalWeakTable<Delegate, LuaFunction>();
        Dictionary<Type, int> classes = new Dictionary<Type, int>();
        int helpers;
        int fallback;

        public LuaState()
        {
            lua = new Lua(true);
            lua.Encoding = Encoding.UTF8;
            states[lua.Handle] = this;
            lua.LoadString(Boot, "tolua");
            lua.PCall(0, 1, 0);
            helpers = lua.Ref(LuaRegistry.Index);
            lua.NewTable();
            lua.PushCFunction(gc);
            lua.SetField(-2, "__gc");
            fallback = lua.Ref(LuaRegistry.Index);
        }

        static internal LuaState Get(IntPtr L)
        {
            return states[Lua.FromIntPtr(L).MainThread.Handle];
        }

        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
            }
            else if (lua.GetField(-1, name) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                lua.PushCopy(-1);
                lua.SetField(-3, name);
            }
        }

        public void EndModule()
        {
            lua.Pop(1);
        }

        // The class table is its objects' metatable; a registered base type's table becomes its metatable.
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            lua.NewTable();
            lua.PushCopy(-1);
            lua.SetField(-2, "__index");
            lua.PushCFunction(gc);
            lua.SetField(-2, "__gc");
            if (baseType != null && classes.ContainsKey(baseType))
            {
                lua.RawGetInteger(LuaRegistry.Index, classes[baseType]);
                lua.SetMetaTable(-2);
            }
            lua.PushCopy(-1);
            classes[t] = lua.Ref(LuaRegistry.Index);
            lua.PushCopy(-1);
            lua.SetField(-3, name ?? t.Name);
        }

        public void EndClass()
        {
            lua.Pop(1);
        }

        public void BeginStaticLibs(string name)
        {
            PushHelper(lua, "staticlib");
            lua.PCall(0, 1, 0);
            lua.PushCopy(-1);
            lua.SetField(-3, name);
        }

        public void EndStaticLibs()
        {
            lua.Pop(1);
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            lua.PushString(name);
            PushFunction(lua, func);
            lua.RawSet(-3);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            lua.GetMetaTable(-1);
            SetVar("get", name, get);
            SetVar("set", name, set);
            lua.Pop(1);
        }

        void SetVar(string kind, string name, LuaCSFunction func)
        {
            if (func == null)
                return;
            lua.GetField(-1, kind);
            PushFunction(lua, func);
            lua.SetField(-2, name);
            lua.Pop(1);
        }

        public LuaTable GetTable(string fullPath)
        {
            lua.PushGlobalTable();
            foreach (string name in fullPath.Split('.'))
            {
                if (lua.Type(-1) != LuaType.Table)
                    break;
                lua.GetField(-1, name);
                lua.Remove(-2);
            }
            if (lua.Type(-1) != LuaType.Table)
            {
                lua.Pop(1);
                return null;
            }
            return new LuaTable(this, lua.Ref(LuaRegistry.Index));
        }

        public void DoFile(string fileName)
        {
            Run(lua.LoadFile(fileName), typeof(object));
        }

        public T DoString<T>(string chunk, string chunkName = "LuaState.DoString")
        {
            return (T)Run(lua.LoadString(chunk, chunkName), typeof(T));
        }

        object Run(LuaStatus loaded, Type t)
        {
            int top = lua.GetTop() - 1;
            try
            {
                if (loaded != LuaStatus.OK || lua.PCall(0, 1, 0) != LuaStatus.OK)
                    throw new Exception(lua.ToString(-1, false));
                return ToLua.ToVar(lua.Handle, -1, t);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        internal void PushHelper(Lua l, string name)
        {
            l.RawGetInteger(LuaRegistry.Index, helpers);
            l.GetField(-1, name);
            l.Remove(-2);
        }

        internal void PushClass(Lua l, Type t)
        {
            int r = fallback;
            for (; t != null; t = t.BaseType)
            {
                if (classes.ContainsKey(t))
                {
                    r = classes[t];
                    break;
                }
            }
            l.RawGetInteger(LuaRegistry.Index, r);
        }

        // Pushes a Lua function (the Lua wrapper around the C# function) that raises the errors fn hands back.
        internal void PushFunction(Lua l, LuaCSFunction fn)
        {
            KeraLua.LuaFunction f;
            if (!bridges.TryGetValue(fn, out f))
            {
                f = p => Call(fn, p);
                bridges[fn] = f;
            }
            PushHelper(l, "wrap");
            l.PushCFunction(f);
            l.PCall(1, 1, 0);
        }

        static int Call(LuaCSFunction fn, IntPtr p)
        {
            int n;
            try
            {
                n = fn(p);
            }
            catch (Exception e)
            {
                n = LuaDLL.toluaL_exception(p, e);
            }
            if (n >= 0)
                return n;
            Lua l = Lua.FromIntPtr(p);
            Get(p).PushHelper(l, "E");
            l.Insert(-2);
            return 2;
        }

        static int Gc(IntPtr p)
        {
            IntPtr data = Lua.FromIntPtr(p).ToUserData(1);
            if (data == IntPtr.Zero)
                return 0;
            LuaState s = Get(p);
            int id = Marshal.ReadInt32(data);
            object obj;
            int current;
            if (s.objects.Remove(id, out obj) && s.ids.TryGetValue(obj, out current) && current == id)
                s.ids.Remove(obj);
            return 0;
        }
    }
}
