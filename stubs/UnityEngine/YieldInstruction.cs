// Stands in for the Unity engine's YieldInstruction: the base of what a coroutine yields.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
