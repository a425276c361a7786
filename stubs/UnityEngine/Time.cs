// Stands in for the Unity engine's Time: a fixed 0.02 s step a frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double t;
        internal static int frames;

        public static float time => (float)t;
        public static float unscaledTime => (float)t;
        public static float deltaTime => 0.02f;
        public static int frameCount => frames;
    }
}
