// Stand-in for the game's entity definitions: Init logs the call.
using UnityEngine;

namespace GameLogic
{
    public class EntityDefines
    {
        static public void Init()
        {
            Debug.Log("EntityDefines.Init");
        }
    }
}
