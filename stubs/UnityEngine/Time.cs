// Stands in for the Unity engine's Time: a fixed 0.02 s step a frame.
namespace UnityEngine;

public static class Time
{
    internal static double t, ut;
    internal static int frames;

    public static float time => (float)t;
    public static float unscaledTime => (float)ut;
    public static float realtimeSinceStartup => (float)ut;
    public static float deltaTime => 0.02f * timeScale;
    public static float unscaledDeltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
    public static int frameCount => frames;
    public static float timeScale { get; set; } = 1f;
}
