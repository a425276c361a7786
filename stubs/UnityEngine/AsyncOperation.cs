// Stands in for the Unity engine's AsyncOperation: a scene load or unload a coroutine can wait for.
namespace UnityEngine;

public class AsyncOperation : YieldInstruction
{
    public bool isDone { get; internal set; }
}
