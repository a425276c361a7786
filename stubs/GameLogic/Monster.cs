// Stand-in for the game's monster unit: a plain MonoBehaviour.
namespace GameLogic
{
    using UnityEngine;

    public class Monster : MonoBehaviour
    {
    }
}
