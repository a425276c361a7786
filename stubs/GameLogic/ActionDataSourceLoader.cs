// Stand-in for the game's action data loader: Init logs the call.
using UnityEngine;

namespace GameLogic
{
    public class ActionDataSourceLoader
    {
        static public void Init()
        {
            Debug.Log("ActionDataSourceLoader.Init");
        }
    }
}
