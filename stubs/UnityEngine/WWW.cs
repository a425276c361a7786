// Stands in for the Unity engine's WWW: reads file:// URLs (no network).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Reads the file at construction, done at once; Unity's WWW loads asynchronously.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] data;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : null;
            if (path == null)
                error = "Cannot connect to destination host";
            else if (!File.Exists(path))
                error = "Couldn't open file " + path;
            else
                data = File.ReadAllBytes(path);
        }

        public string url { get; }
        public string error { get; }
        public byte[] bytes => data ?? new byte[0];
        public bool isDone => true;
        public override bool keepWaiting => !isDone;

        public void Dispose() => data = null;
    }
}
