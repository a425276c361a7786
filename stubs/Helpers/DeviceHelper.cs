// Stand-in for the device bridge: holds the two event callbacks and logs the commands it is given.
namespace Helpers
{
    using System;
    using UnityEngine;

    public class DeviceHelper
    {
        static public Action<string, string> onDeviceEvent;
        static public Action<string> onKeyPressEvent;

        static public void SetCallbacks(Action<string, string> deviceEvent, Action<string> keyPressEvent)
        {
            onDeviceEvent = deviceEvent;
            onKeyPressEvent = keyPressEvent;
        }

        static public string ExecCmd(string cmd, string param)
        {
            return Log(string.Format("ExecCmd({0}, {1})", cmd, param));
        }

        static public string ExecuteReflection(string className, string methodName, string param1, string param2)
        {
            return Log(string.Format("ExecuteReflection({0}, {1}, {2}, {3})", className, methodName, param1, param2));
        }

        static string Log(string call)
        {
            Debug.Log("[Device] " + call);
            return call;
        }
    }
}
