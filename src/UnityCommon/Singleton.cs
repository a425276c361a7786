/*
 * Creates one shared T per type on the first Instance() call, then returns that same object.
 */
namespace UnityCommon
{
    public class Singleton<T> where T : new()
    {
        static T sInstance;

        static public T Instance()
        {
            if (sInstance == null)
                sInstance = new T();
            return sInstance;
        }
    }
}
