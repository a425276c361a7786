// Stands in for the Unity engine's SystemInfo: a stable id of this machine.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                return id.Length > 0 ? id : Environment.MachineName;
            }
        }
    }
}
