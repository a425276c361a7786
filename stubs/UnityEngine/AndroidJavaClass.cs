// Stands in for the Unity engine's AndroidJavaClass: a Java class whose static calls are logged.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(true, className) { }
    }
}
