// Stand-in for the actors' animation state machine: InitActionKeyHash logs the call.
using UnityEngine;

namespace GameLogic
{
    public class ActorStateMachineControllerBase
    {
        static public void InitActionKeyHash()
        {
            Debug.Log("ActorStateMachineControllerBase.InitActionKeyHash");
        }
    }
}
