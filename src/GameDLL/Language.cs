namespace GameDLL
{
    using UnityEngine;

    /// <summary>
    /// Joins LangComponent to the Lua language table that main.lua loads.
    /// </summary>
    public static class Language
    {
        static public void Init()
        {
            if (LangComponent.Instance == null)
            {
                GameObject go = new GameObject("LangComponent");
                Object.DontDestroyOnLoad(go);
                go.AddComponent<LangComponent>();
            }
            LangComponent.BindLua("Language");
        }
    }
}
