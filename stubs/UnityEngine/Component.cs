// Stands in for the Unity engine's Component: a part of a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal virtual void Attach(GameObject g)
        {
            gameObject = g;
            destroyed = false;
            g.comps.Add(this);
        }
    }
}
