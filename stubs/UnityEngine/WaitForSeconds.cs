// Stands in for the Unity engine's WaitForSeconds: resumes once Time.time has moved on by the seconds given.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
