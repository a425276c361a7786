// Stand-in for the game's shader loader: loads the given number of shaders from the bundle, one a frame.
using System.Collections;
using UnityEngine;

namespace CustomShaders
{
    public class ShaderManager
    {
        static public readonly ShaderManager Instance = new ShaderManager();

        public IEnumerator LoadShader(string bundle, int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return null;
                Debug.LogFormat("ShaderManager.LoadShader {0} {1}/{2}", bundle, i + 1, count);
            }
        }
    }
}
