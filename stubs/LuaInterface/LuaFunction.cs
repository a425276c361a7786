// Replaces tolua's LuaFunction over KeraLua: a Lua function held in the registry, called through lua_pcall.
namespace LuaInterface
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using KeraLua;

    public class LuaFunction
    {
        LuaState state;
        internal int reference;

        internal LuaFunction(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        public R Invoke<T1, T2, R>(T1 arg1, T2 arg2)
        {
            return (R)Call(typeof(R), new object[] { arg1, arg2 });
        }

        internal object Call(Type ret, object[] args)
        {
            Lua l = state.lua;
            int top = l.GetTop();
            l.RawGetInteger(LuaRegistry.Index, reference);
            foreach (object a in args)
                ToLua.PushVar(l.Handle, a);
            try
            {
                // No message handler is given, so the error has no traceback and surfaces as a
                // plain Exception, unlike tolua's LuaException.
                if (l.PCall(args.Length, 1, 0) != LuaStatus.OK)
                    throw new Exception(l.ToString(-1, false));
                return ret == typeof(void) ? null : ToLua.ToVar(l.Handle, -1, ret);
            }
            finally
            {
                l.SetTop(top);
            }
        }

        // A delegate of type t that calls this function; pushing it back gives this function.
        internal Delegate ToDelegate(Type t)
        {
            MethodInfo invoke = t.GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Expression body = Expression.Call(Expression.Constant(this), typeof(LuaFunction).GetMethod("Call", BindingFlags.NonPublic | BindingFlags.Instance),
                Expression.Constant(invoke.ReturnType), Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))));
            if (invoke.ReturnType != typeof(void))
                body = Expression.Convert(body, invoke.ReturnType);
            Delegate d = Expression.Lambda(t, body, ps).Compile();
            state.origins.Add(d, this);
            return d;
        }
    }
}
