// Stands in for the Unity engine's Application: platform, folders, quit and the log event, all settable by the start and tests.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        static public bool quitCalled;

        /// <summary>
        /// Unlike Unity, where Quit shuts the player down, this stub only sets quitCalled and keeps
        /// running.
        /// </summary>
        public static void Quit() => quitCalled = true;

        public static bool CanStreamedLevelBeLoaded(string levelName) => SceneManagement.SceneManager.Has(levelName);

        internal static void Raise(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);
    }
}
