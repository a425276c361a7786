/*
 * Choices for a tween to play once or to restart.
 */
namespace Common
{
    public enum eDOTweenPlayMode
    {
        eOnce,
        eRestart
    }
}
