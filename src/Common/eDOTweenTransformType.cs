/*
 * Local or world space for tween transforms, either plain or blended.
 */
namespace Common
{
    public enum eDOTweenTransformType
    {
        eLocal,
        eWorld,
        eBlendLocal,
        eBlendWorld
    }
}
