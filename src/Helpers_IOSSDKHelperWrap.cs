/// <summary>
/// Exposes IOSSDKHelper's static methods to Lua as a global library covering SDK start-up, login
/// and logout, payment, upload, keyboard activation and screen brightness. Methods with optional
/// callbacks choose an overload by counting the Lua arguments and pass null for each trailing
/// callback left out; any other count raises a Lua error. The remaining methods demand an exact
/// count. Each wrapper returns how many values it pushed and converts thrown exceptions into Lua
/// errors.
/// </summary>
public class Helpers_IOSSDKHelperWrap
{
	public Helpers_IOSSDKHelperWrap()
	{
	}
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginStaticLibs("IOSSDKHelper");
		L.RegFunction("InitSDK", new LuaInterface.LuaCSFunction(InitSDK));
		L.RegFunction("Login", new LuaInterface.LuaCSFunction(Login));
		L.RegFunction("Logout", new LuaInterface.LuaCSFunction(Logout));
		L.RegFunction("Pay", new LuaInterface.LuaCSFunction(Pay));
		L.RegFunction("Upload", new LuaInterface.LuaCSFunction(Upload));
		L.RegFunction("ActiveKeyboard", new LuaInterface.LuaCSFunction(ActiveKeyboard));
		L.RegFunction("SetBrightness", new LuaInterface.LuaCSFunction(SetBrightness));
		L.RegFunction("GetBrightness", new LuaInterface.LuaCSFunction(GetBrightness));
		L.RegFunction("GetCurrentBrightness", new LuaInterface.LuaCSFunction(GetCurrentBrightness));
		L.RegFunction("RecoverBrightness", new LuaInterface.LuaCSFunction(RecoverBrightness));
		L.EndStaticLibs();
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int InitSDK(System.IntPtr L)
	{
		try
		{
			// The argument count picks the call. A string alone passes a null callback, a string
			// plus a function passes both, and anything else falls through to the error below.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				Helpers.IOSSDKHelper.InitSDK(arg0, null);
				return 0;
			}
			else if (count == 2)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				System.Action<string> arg1 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
				Helpers.IOSSDKHelper.InitSDK(arg0, arg1);
				return 0;
			}
			// Reached for zero arguments or more than two. luaL_throw raises the error, so its
			// return value is only passed through.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Helpers.IOSSDKHelper.InitSDK");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Login(System.IntPtr L)
	{
		try
		{
			// Zero, one or two callbacks are accepted; for example Login(f) calls Login(f, null),
			// so only the first callback is set.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				Helpers.IOSSDKHelper.Login(null, null);
				return 0;
			}
			else if (count == 1)
			{
				System.Action<string> arg0 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 1);
				Helpers.IOSSDKHelper.Login(arg0, null);
				return 0;
			}
			else if (count == 2)
			{
				System.Action<string> arg0 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 1);
				System.Action<string> arg1 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
				Helpers.IOSSDKHelper.Login(arg0, arg1);
				return 0;
			}
			// Reached when more than two arguments are given.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Helpers.IOSSDKHelper.Login");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Logout(System.IntPtr L)
	{
		try
		{
			// With no argument, Logout receives a null callback; with one, the Lua function
			// becomes the callback.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				Helpers.IOSSDKHelper.Logout(null);
				return 0;
			}
			else if (count == 1)
			{
				System.Action<string> arg0 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 1);
				Helpers.IOSSDKHelper.Logout(arg0);
				return 0;
			}
			// Reached when two or more arguments are given.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Helpers.IOSSDKHelper.Logout");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Pay(System.IntPtr L)
	{
		try
		{
			// Pay always needs its string first, and callbacks fill in from left to right. For
			// example Pay(s, f) passes f as the second argument and null as the third.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				Helpers.IOSSDKHelper.Pay(arg0, null, null);
				return 0;
			}
			else if (count == 2)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				System.Action<string> arg1 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
				Helpers.IOSSDKHelper.Pay(arg0, arg1, null);
				return 0;
			}
			else if (count == 3)
			{
				string arg0 = LuaInterface.ToLua.CheckString(L, 1);
				System.Action<string> arg1 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 2);
				System.Action<string> arg2 = (System.Action<string>)LuaInterface.ToLua.CheckDelegate<System.Action<string>>(L, 3);
				Helpers.IOSSDKHelper.Pay(arg0, arg1, arg2);
				return 0;
			}
			// Reached for zero arguments or more than three.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Helpers.IOSSDKHelper.Pay");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Upload(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			string arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// The int cast truncates the Lua number toward zero, so 2.9 arrives as 2 and -2.9 as
			// -2.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			Helpers.IOSSDKHelper.Upload(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ActiveKeyboard(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Takes no arguments and returns no values to Lua.
			Helpers.IOSSDKHelper.ActiveKeyboard();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetBrightness(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The Lua double is narrowed to float before it reaches SetBrightness.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			Helpers.IOSSDKHelper.SetBrightness(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetBrightness(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			float o = Helpers.IOSSDKHelper.GetBrightness();
			// The float result is widened back to a Lua number and becomes the single return
			// value.
			LuaInterface.LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetCurrentBrightness(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			// Nothing is pushed, so Lua receives no values from this call; any effect happens on
			// the C# side.
			Helpers.IOSSDKHelper.GetCurrentBrightness();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int RecoverBrightness(System.IntPtr L)
	{
		try
		{
			// Takes no arguments; passing any makes CheckArgsCount raise.
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			Helpers.IOSSDKHelper.RecoverBrightness();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
