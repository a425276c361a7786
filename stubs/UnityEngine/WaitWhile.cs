// Stands in for the Unity engine's WaitWhile: waits while the predicate is true.
namespace UnityEngine
{
    public sealed class WaitWhile : CustomYieldInstruction
    {
        System.Func<bool> predicate;

        public WaitWhile(System.Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => predicate();
    }
}
