// Stands in for the Unity engine's player loop: runs frames, sends messages, destroys objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static int stamp;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
                RunFrame();
        }

        public static void RunFrame()
        {
            Time.frames++;
            SceneManager.LoadPending();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once a frame here, whereas Unity may call it zero or
            // several times a frame depending on the fixed timestep.
            Call("FixedUpdate");
            Resume(2);
            Call("Update");
            Resume(1);
            Call("LateUpdate");
            GUI.DrawCalls.Clear();
            // OnGUI is sent once a frame here; Unity may call it several times a frame, once per
            // GUI event.
            Call("OnGUI");
            Resume(3);
            var due = destroys.FindAll(d => d.due <= Time.t + 1e-6);
            destroys.RemoveAll(d => d.due <= Time.t + 1e-6);
            foreach (var d in due)
                Kill(d.obj);
            // The clock always advances by a fixed 0.02 s a frame; in Unity the frame time varies.
            Time.t += 0.02;
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            Coroutine.running.Clear();
            destroys.Clear();
            SceneManager.Clear();
            Time.t = 0;
            Time.frames = 0;
            GUI.DrawCalls.Clear();
            Gizmos.Lines.Clear();
            GUI.color = Gizmos.color = Color.white;
            Debug.isDebugBuild = true;
            Application.quitCalled = false;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started)
                    Send(b, message);
        }

        static void Resume(int kind)
        {
            int s = ++stamp;
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done)
                    continue;
                if (!c.owner)
                    c.Stop();
                else if (c.stamp < s && c.owner.gameObject.activeInHierarchy && (kind == 1 ? c.wait == 1 && c.frame < Time.frames
                    || c.wait == 4 && c.frame < Time.frames && Time.t + 1e-6 >= c.until : c.wait == kind))
                    c.Step();
            }
        }

        internal static void Send(Behaviour b, string message)
        {
            Type t = b.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                for (Type k = t; m == null && k != null; k = k.BaseType)
                    m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            if (m == null)
                return;
            try
            {
                if (m.Invoke(b, null) is IEnumerator e && b is MonoBehaviour mb)
                    mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void Kill(Object o)
        {
            if (o == null)
                return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy)
                    g.Deactivate();
                g.transform.p?.children.RemoveAll(x => ReferenceEquals(x, g.transform));
                g.transform.p = null;
                Drop(g);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                (c as Behaviour)?.Sleep();
                c.gameObject.comps.RemoveAll(x => ReferenceEquals(x, c));
                End(c);
            }
            else
                o.destroyed = true;
        }

        static void Drop(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                End(c);
            foreach (Transform t in g.transform.children.ToArray())
                Drop(t.gameObject);
            objects.RemoveAll(x => ReferenceEquals(x, g));
            g.destroyed = true;
        }

        static void End(Component c)
        {
            if (c.destroyed)
                return;
            if (c is Behaviour b && b.awoken)
                Send(b, "OnDestroy");
            behaviours.RemoveAll(x => ReferenceEquals(x, c));
            c.destroyed = true;
            foreach (Coroutine r in routines.ToArray())
                if (ReferenceEquals(r.owner, c))
                    r.Stop();
        }
    }
}
