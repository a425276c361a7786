// Stand-in for the request that loads the local action data files: one step, reported through onProgress.
using System;
using System.Collections;
using UnityEngine;

namespace GameLogic
{
    public class ActionDataSourceLoaderRequest : IEnumerator
    {
        public Action<int, int> onProgress;

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            Debug.Log("ActionDataSourceLoaderRequest done");
            if (onProgress != null)
                onProgress(1, 1);
            return false;
        }

        public void Reset()
        {
        }
    }
}
