// Stands in for the Unity engine's GameObject: holds its components and children, activation, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal string sceneName;
        bool m_Active;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_Active = active;
            sceneName = SceneManagement.SceneManager.building ?? SceneManagement.SceneManager.active;
            transform = new Transform();
            transform.Attach(this);
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get => m_Active && !destroyed && (transform.p == null || transform.p.gameObject.activeInHierarchy);
        }

        public void SetActive(bool value)
        {
            if (value == m_Active)
                return;
            bool was = activeInHierarchy;
            m_Active = value;
            Changed(was);
        }

        internal void Changed(bool was)
        {
            bool now = activeInHierarchy;
            if (now && !was)
                Activate();
            else if (was && !now)
                Deactivate();
        }

        internal void Activate()
        {
            foreach (Component c in comps.ToArray())
            {
                if (!activeInHierarchy)
                    return;
                (c as Behaviour)?.Wake();
            }
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject.activeSelf && activeInHierarchy)
                    t.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in comps.ToArray())
                (c as Behaviour)?.Sleep();
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject.activeSelf)
                    t.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            if (activeInHierarchy)
                (c as Behaviour)?.Wake();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps)
                if (c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        /// <summary>
        /// Only whole names are compared here; Unity also treats a name containing '/' as a path
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineLoop.objects)
                if (g.name == name && g.activeInHierarchy)
                    return g;
            return null;
        }
    }
}
