// Stands in for the Unity engine's RectTransformUtility: a type known to Lua; no member is called.
namespace UnityEngine
{
    public sealed class RectTransformUtility
    {
    }
}
