// Stand-in for the game's level loading manager: Initialize logs the call.
using UnityEngine;

namespace GameLogic
{
    public class LevelLoadingManager
    {
        static public void Initialize()
        {
            Debug.Log("LevelLoadingManager.Initialize");
        }
    }
}
