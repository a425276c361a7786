// Stand-in for the game's behaviour-tree data manager: Init logs the call.
using UnityEngine;

namespace GameLogic
{
    public class ExternalBehaviorTreeManager
    {
        static public void Init()
        {
            Debug.Log("ExternalBehaviorTreeManager.Init");
        }
    }
}
