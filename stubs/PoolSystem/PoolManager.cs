// Stand-in for the game's object pool: ClearDespawned logs the call.
using UnityEngine;

namespace PoolSystem
{
    public class PoolManager
    {
        static public void ClearDespawned()
        {
            Debug.Log("PoolManager.ClearDespawned");
        }
    }
}
