// Stands in for the Unity engine's MonoBehaviour: a scripted Behaviour that runs coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal override void Attach(GameObject g)
        {
            base.Attach(g);
            EngineLoop.behaviours.Add(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Run(routine, this);

        public void StopCoroutine(Coroutine routine) => routine.Stop();
    }
}
