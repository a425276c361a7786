// Stands in for the Unity engine's AndroidJavaObject: a device stand-in that logs every call and answers defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        string cls;

        public AndroidJavaObject(string className, params object[] args)
        {
            cls = className;
            Log("<init>", args);
        }

        internal AndroidJavaObject(bool quiet, string className) => cls = className;

        public void Call(string methodName, params object[] args) => Log(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public void Dispose() { }

        T Answer<T>(string method, object[] args)
        {
            Log(method, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(true, cls + "." + method) : default(T);
        }

        void Log(string method, object[] args)
        {
            Debug.Log("[Android] " + cls + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }
    }
}
