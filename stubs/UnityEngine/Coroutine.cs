// Stands in for the Unity engine's Coroutine: one runner per enumerator, resumed by the frame loop; every waiter sees it end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal static Dictionary<IEnumerator, Coroutine> running = new Dictionary<IEnumerator, Coroutine>(ReferenceEqualityComparer.Instance);
        internal MonoBehaviour owner;
        internal bool done;
        internal int wait, frame, stamp;
        internal double until;
        IEnumerator e;
        List<Coroutine> waiters = new List<Coroutine>();

        Coroutine() { }

        internal static Coroutine Run(IEnumerator e, MonoBehaviour owner)
        {
            if (e == null)
            {
                Debug.LogError("Coroutine couldn't be started: routine is null");
                return null;
            }
            if (running.TryGetValue(e, out Coroutine c))
                return c;
            c = new Coroutine { e = e, owner = owner };
            running[e] = c;
            EngineLoop.routines.Add(c);
            c.Step();
            return c;
        }

        internal void Step()
        {
            while (!done)
            {
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    more = false;
                }
                if (!more)
                {
                    Stop();
                    return;
                }
                object current = e.Current;
                frame = Time.frames;
                stamp = EngineLoop.stamp;
                wait = current is WaitForFixedUpdate ? 2 : current is WaitForEndOfFrame ? 3 : current is WaitForSeconds ? 4 : 1;
                if (current is WaitForSeconds s)
                    until = Time.t + s.seconds;
                Coroutine c = current is IEnumerator ie ? Run(ie, owner) : current as Coroutine;
                if (c == null)
                    return;
                if (!c.done)
                {
                    wait = 0;
                    c.waiters.Add(this);
                    return;
                }
            }
        }

        internal void Stop()
        {
            if (done)
                return;
            done = true;
            running.Remove(e);
            EngineLoop.routines.Remove(this);
            foreach (Coroutine w in waiters)
                if (w.owner && w.owner.gameObject.activeInHierarchy)
                    w.Step();
                else
                    w.wait = 1;
        }
    }
}
