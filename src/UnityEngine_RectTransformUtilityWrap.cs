/*
 * Registers RectTransformUtility with a Lua state as a class whose only member is string
 * conversion through __tostring.
 */
using LuaInterface;
using UnityEngine;

public class UnityEngine_RectTransformUtilityWrap
{
	private static LuaCSFunction dfs = null;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(RectTransformUtility), typeof(object), null);
		L.RegFunction("__tostring", ToLua.op_ToString);
		L.EndClass();
	}
}
