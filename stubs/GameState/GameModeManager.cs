// Stand-in for the game's mode manager: logs the application loading and each scene map entered.
using UnityEngine;

namespace GameState
{
    public class GameModeManager
    {
        static public readonly GameModeManager Instance = new GameModeManager();

        public void OnApplicationLoading()
        {
            Debug.Log("GameModeManager.OnApplicationLoading");
        }

        public void EnterSceneMap()
        {
            Debug.Log("GameModeManager.EnterSceneMap");
        }
    }
}
