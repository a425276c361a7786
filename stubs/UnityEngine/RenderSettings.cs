// Stands in for the Unity engine's RenderSettings: fog and ambient values that the map sets.
namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1, Exponential
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; }
        public static float fogDensity { get; set; }
        public static Color fogColor { get; set; }
    }
}
