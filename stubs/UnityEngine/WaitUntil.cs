// Stands in for the Unity engine's WaitUntil: waits until the predicate is true.
namespace UnityEngine
{
    public sealed class WaitUntil : CustomYieldInstruction
    {
        System.Func<bool> predicate;

        public WaitUntil(System.Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }
}
