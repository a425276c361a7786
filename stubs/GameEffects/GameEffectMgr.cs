// Stand-in for the game's effect manager: LoadConfigs logs the call.
using UnityEngine;

namespace GameEffects
{
    public class GameEffectMgr : MonoBehaviour
    {
        public void LoadConfigs()
        {
            Debug.Log("GameEffectMgr.LoadConfigs on " + gameObject.name);
        }
    }
}
