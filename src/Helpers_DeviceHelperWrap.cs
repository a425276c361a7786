/// <summary>
/// Publishes DeviceHelper's static members to Lua as a global library. It offers two command-style
/// calls that return strings, one call that installs both event callbacks at once, and two
/// properties that read or replace each callback on its own. Lua functions passed in are converted
/// to C# delegates, so SetCallbacks and the two setters write the same static fields a C# caller
/// would see. Every wrapper returns the number of values it pushed and converts exceptions into Lua
/// errors.
/// </summary>
public class Helpers_DeviceHelperWrap
{
	public Helpers_DeviceHelperWrap()
	{
	}
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginStaticLibs("DeviceHelper");
		L.RegFunction("SetCallbacks", new LuaInterface.LuaCSFunction(SetCallbacks));
		L.RegFunction("ExecCmd", new LuaInterface.LuaCSFunction(ExecCmd));
		L.RegFunction("ExecuteReflection", new LuaInterface.LuaCSFunction(ExecuteReflection));
		// RegVar pairs a getter with a setter, so Lua reads of DeviceHelper.onDeviceEvent and
		// assignments to it go through these functions.
		L.RegVar("onDeviceEvent", new LuaInterface.LuaCSFunction(get_onDeviceEvent), new LuaInterface.LuaCSFunction(set_onDeviceEvent));
		L.RegVar("onKeyPressEvent", new LuaInterface.LuaCSFunction(get_onKeyPressEvent), new LuaInterface.LuaCSFunction(set_onKeyPressEvent));
		L.EndStaticLibs();
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetCallbacks(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// The first argument must convert to a two-string callback and the second to a
			// one-string callback. A mismatched Lua value makes CheckDelegate raise, and the catch
			// reports it as a Lua error.
			System.Action<string, string> arg0 = (System.Action<string, string>)LuaInterface.ToLua.CheckDelegate<System.Action<string, string>>(L, 1);
			System.Action<string> arg1 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
			Helpers.DeviceHelper.SetCallbacks(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ExecCmd(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string o = Helpers.DeviceHelper.ExecCmd(arg0, arg1);
			// The string returned by the C# call becomes the single Lua result.
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ExecuteReflection(System.IntPtr L)
	{
		try
		{
			// All four arguments must be strings. The count check runs first, so a short call
			// fails before any conversion.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			string arg2 = LuaInterface.ToLua.CheckString(L, 3);
			string arg3 = LuaInterface.ToLua.CheckString(L, 4);
			string o = Helpers.DeviceHelper.ExecuteReflection(arg0, arg1, arg2, arg3);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_onDeviceEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.Push(L, Helpers.DeviceHelper.onDeviceEvent);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_onKeyPressEvent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.Push(L, Helpers.DeviceHelper.onKeyPressEvent);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_onDeviceEvent(System.IntPtr L)
	{
		try
		{
			// The new value is taken from stack slot 2; this setter does not read slot 1.
			System.Action<string, string> v = (System.Action<string, string>)LuaInterface.ToLua.CheckDelegate<System.Action<string, string>>(L, 2);
			Helpers.DeviceHelper.onDeviceEvent = v;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_onKeyPressEvent(System.IntPtr L)
	{
		try
		{
			// Same layout as the onDeviceEvent setter, but this delegate takes one string.
			System.Action<string> v = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
			Helpers.DeviceHelper.onKeyPressEvent = v;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
