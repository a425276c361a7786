/*
 * Keeps one component per T. Instance creates an object holding T on first use, or again after
 * Unity destroys it. Each T's Awake makes that component the current instance.
 */
using UnityEngine;

namespace UnityCommon
{
    public class SharedSingletonBehaviour<T> : MonoBehaviour where T : SharedSingletonBehaviour<T>
    {
        static T sInstance;

        static public T Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                return sInstance;
            }
        }

        protected virtual void Awake()
        {
            sInstance = (T)this;
        }
    }
}
