// Stand-in for the game's player avatar: registers itself as the player and records where it is told to walk.
using UnityEngine;

namespace GameLogic
{
    public class PlayerAvatar : MonoBehaviour
    {
        public Vector3 WalkTarget;

        void Awake()
        {
            PlayerAvatarControl.PlayerAvatar = this;
        }

        public void CommandWalk(Vector3 target)
        {
            WalkTarget = target;
        }
    }
}
