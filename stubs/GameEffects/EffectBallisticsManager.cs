// Stand-in for the game's ballistic effects manager: Init logs the call.
using UnityEngine;

namespace GameEffects
{
    public class EffectBallisticsManager
    {
        public void Init()
        {
            Debug.Log("EffectBallisticsManager.Init");
        }
    }
}
