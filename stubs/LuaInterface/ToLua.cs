// Replaces tolua's ToLua over KeraLua: pushes and reads C# objects and delegates, and checks arguments.
namespace LuaInterface
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using KeraLua;

    public static class ToLua
    {
        static public int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj != null ? obj.ToString() : "null");
            return 1;
        }

        // One userdata per object, kept in a weak-valued table by id, with its class's metatable.
        static public void PushObject(IntPtr L, object obj)
        {
            Lua l = Lua.FromIntPtr(L);
            if (obj == null)
            {
                l.PushNil();
                return;
            }
            LuaState s = LuaState.Get(L);
            int id;
            s.PushHelper(l, "objects");
            if (!s.ids.TryGetValue(obj, out id) || l.RawGetInteger(-1, id) != LuaType.UserData)
            {
                if (id != 0)
                    l.Pop(1);
                id = ++s.nextId;
                s.ids[obj] = id;
                s.objects[id] = obj;
                Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
                s.PushClass(l, obj.GetType());
                l.SetMetaTable(-2);
                l.PushCopy(-1);
                l.RawSetInteger(-3, id);
            }
            l.Remove(-2);
        }

        static public object ToObject(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.Type(stackPos) != LuaType.UserData)
                return null;
            LuaState s = LuaState.Get(L);
            stackPos = l.AbsIndex(stackPos);
            int id = Marshal.ReadInt32(l.ToUserData(stackPos));
            s.PushHelper(l, "objects");
            l.RawGetInteger(-1, id);
            bool ours = l.RawEqual(-1, stackPos);
            l.Pop(2);
            object obj;
            return ours && s.objects.TryGetValue(id, out obj) ? obj : null;
        }

        // The Lua function the delegate came from, nil for null, else a function calling the delegate.
        static public void Push(IntPtr L, Delegate ev)
        {
            Lua l = Lua.FromIntPtr(L);
            LuaState s = LuaState.Get(L);
            LuaFunction f;
            if (ev == null)
            {
                l.PushNil();
            }
            else if (s.origins.TryGetValue(ev, out f))
            {
                l.RawGetInteger(LuaRegistry.Index, f.reference);
            }
            else
            {
                s.PushHelper(l, "bind");
                s.PushFunction(l, CallDelegate);
                PushObject(L, ev);
                l.PCall(2, 1, 0);
            }
        }

        static public void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count)
                throw new Exception(string.Format("no overload for method takes '{0}' arguments", n));
        }

        static public string CheckString(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            LuaType t = l.Type(stackPos);
            if (t == LuaType.String || t == LuaType.Number)
                return l.ToString(stackPos, false);
            if (t == LuaType.Nil)
                return null;
            throw ArgError(L, stackPos, "string");
        }

        static public Delegate CheckDelegate<T>(IntPtr L, int stackPos)
        {
            return CheckDelegate(L, stackPos, typeof(T));
        }

        static internal Delegate CheckDelegate(IntPtr L, int stackPos, Type t)
        {
            Lua l = Lua.FromIntPtr(L);
            LuaType lt = l.Type(stackPos);
            if (lt == LuaType.Nil || lt == LuaType.None)
                return null;
            if (lt == LuaType.Function)
            {
                l.PushCopy(stackPos);
                return new LuaFunction(LuaState.Get(L), l.Ref(LuaRegistry.Index)).ToDelegate(t);
            }
            Delegate d = ToObject(L, stackPos) as Delegate;
            if (d == null || !t.IsInstanceOfType(d))
                throw ArgError(L, stackPos, "function");
            return d;
        }

        static internal Exception ArgError(IntPtr L, int stackPos, string expected)
        {
            return new Exception(string.Format("bad argument #{0} ({1} expected, got {2})", stackPos, expected, Lua.FromIntPtr(L).TypeName(stackPos)));
        }

        static int CallDelegate(IntPtr L)
        {
            Delegate d = (Delegate)ToObject(L, 1);
            MethodInfo invoke = d.GetType().GetMethod("Invoke");
            ParameterInfo[] ps = invoke.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = ToVar(L, i + 2, ps[i].ParameterType);
            object r = d.DynamicInvoke(args);
            if (invoke.ReturnType == typeof(void))
                return 0;
            PushVar(L, r);
            return 1;
        }

        static internal object ToVar(IntPtr L, int stackPos, Type t)
        {
            Lua l = Lua.FromIntPtr(L);
            switch (l.Type(stackPos))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(stackPos);
                case LuaType.Number:
                    return t == typeof(object) ? l.ToNumber(stackPos) : Convert.ChangeType(l.ToNumber(stackPos), t);
                case LuaType.String:
                    return l.ToString(stackPos, false);
                case LuaType.UserData:
                    return ToObject(L, stackPos);
                case LuaType.Function:
                    if (t.IsSubclassOf(typeof(Delegate)))
                        return CheckDelegate(L, stackPos, t);
                    l.PushCopy(stackPos);
                    return new LuaFunction(LuaState.Get(L), l.Ref(LuaRegistry.Index));
            }
            return t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;
        }

        static internal void PushVar(IntPtr L, object o)
        {
            Lua l = Lua.FromIntPtr(L);
            if (o == null)
                l.PushNil();
            else if (o is string)
                l.PushString((string)o);
            else if (o is bool)
                l.PushBoolean((bool)o);
            else if (o is Delegate)
                Push(L, (Delegate)o);
            else if (o.GetType().IsPrimitive)
                l.PushNumber(Convert.ToDouble(o));
            else
                PushObject(L, o);
        }
    }
}
