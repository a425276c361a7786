// Stands in for the Unity engine's Debug: writes to standard output (errors and warnings marked) and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error, Warning, Log, Exception
    }

    public static class Debug
    {
        /// <summary>
        /// Settable here and true by default; in Unity this property is read-only and reflects the
        /// build type.
        /// </summary>
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        static void Write(LogType type, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? s : "[" + type + "] " + s);
            Application.Raise(s, type);
        }
    }
}
