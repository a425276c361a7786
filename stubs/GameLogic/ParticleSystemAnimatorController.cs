// Stand-in for the particle animator controller: InitHash logs the call.
using UnityEngine;

namespace GameLogic
{
    public class ParticleSystemAnimatorController
    {
        static public void InitHash()
        {
            Debug.Log("ParticleSystemAnimatorController.InitHash");
        }
    }
}
