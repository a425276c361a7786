// Stand-in for the game's scene loader: scenes come from SceneManager's table instead of asset bundles.
using UnityEngine.SceneManagement;
using UnityCommon;

namespace SceneMap
{
    public class SceneLoader : SharedSingletonBehaviour<SceneLoader>
    {
        public void LoadScene(string assetBundleName, string sceneName, bool active, LoadSceneMode mode, string variant)
        {
            SceneManager.LoadScene(sceneName, mode);
        }

        public void UnLoadScene(string sceneName)
        {
            SceneManager.UnloadSceneAsync(sceneName);
        }
    }
}
