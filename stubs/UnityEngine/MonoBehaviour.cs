// Stands in for the Unity engine's MonoBehaviour: a scripted Behaviour that runs coroutines.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal override void Attach(GameObject g)
    {
        base.Attach(g);
        EngineLoop.behaviours.Add(this);
    }

    public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Run(routine, this);

    public void StopCoroutine(Coroutine routine) => routine?.Stop();

    public void StopCoroutine(IEnumerator routine)
    {
        if (routine != null && Coroutine.running.TryGetValue(routine, out Coroutine c))
            c.Stop();
    }

    public void StopAllCoroutines()
    {
        foreach (Coroutine c in EngineLoop.routines.ToArray())
            if (ReferenceEquals(c.owner, this))
                c.Stop();
    }
}
