/*
 * Common shape for components that report an error and can be turned on or off.
 */
namespace UnityCommon
{
    public interface IBehaviorErrorGuard
    {
        bool hasError { get; }
        bool enabled { get; set; }
    }
}
