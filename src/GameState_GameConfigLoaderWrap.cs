/// <summary>
/// Lets Lua create GameConfigLoader instances and call its two static preload routines. Each entry
/// point checks the Lua stack and forwards to the C# method. It turns any thrown exception into a
/// Lua error instead of letting it cross into native code.
/// </summary>
public class GameState_GameConfigLoaderWrap
{
	public GameState_GameConfigLoaderWrap()
	{
	}
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(GameState.GameConfigLoader), typeof(object), null);
		L.RegFunction("PreloadGameConfig", new LuaInterface.LuaCSFunction(PreloadGameConfig));
		L.RegFunction("PreloadDeviceLayoutConfig", new LuaInterface.LuaCSFunction(PreloadDeviceLayoutConfig));
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateGameState_GameConfigLoader));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateGameState_GameConfigLoader(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			// Only a zero-argument New is accepted; passing any arguments makes it raise a Lua
			// error.
			if (count == 0)
			{
				GameState.GameConfigLoader obj = new GameState.GameConfigLoader();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GameState.GameConfigLoader.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PreloadGameConfig(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			GameState.GameConfigLoader.PreloadGameConfig();
			// Returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int PreloadDeviceLayoutConfig(System.IntPtr L)
	{
		try
		{
			// Exactly four arguments are required: two strings, then two numbers.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			string name = LuaInterface.ToLua.CheckString(L, 1);
			string folder = LuaInterface.ToLua.CheckString(L, 2);
			// Lua numbers are doubles, so both values are narrowed to float and may lose
			// precision; for example 0.1 becomes the nearest float, about 0.100000001.
			float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			float arg3 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			GameState.GameConfigLoader.PreloadDeviceLayoutConfig(name, folder, arg2, arg3);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
