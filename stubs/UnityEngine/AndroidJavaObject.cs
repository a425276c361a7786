// Stands in for the Unity engine's AndroidJavaObject: a device stand-in that logs every call and answers defaults,
// except for the Java classes that have a stand-in of their own, which it hands the calls.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        string cls;
        object java;

        public AndroidJavaObject(string className, params object[] args)
        {
            cls = className;
            Log("<init>", args);
            if (className == "net.surina.soundtouch.SoundTouch")
                java = new net.surina.soundtouch.SoundTouch();
        }

        internal AndroidJavaObject(bool quiet, string className) => cls = className;

        public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public void Dispose() { }

        T Answer<T>(string method, object[] args)
        {
            Log(method, args);
            if (java != null)
                return (T)java.GetType().GetMethod(method).Invoke(java, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(true, cls + "." + method) : default(T);
        }

        void Log(string method, object[] args)
        {
            Debug.Log("[Android] " + cls + "." + method + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }
    }
}
