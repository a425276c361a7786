// Stands in for the Unity engine's Behaviour: an enabled flag and the Awake/OnEnable/OnDisable life cycle.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (value && awoken && gameObject.activeInHierarchy)
                    Wake();
                else if (!value)
                    Sleep();
            }
        }

        internal override void Attach(GameObject g)
        {
            base.Attach(g);
            awoken = live = started = false;
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                EngineLoop.Send(this, "Awake");
            }
            if (m_Enabled && !live && !destroyed && gameObject.activeInHierarchy)
            {
                live = true;
                EngineLoop.Send(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!live)
                return;
            live = false;
            EngineLoop.Send(this, "OnDisable");
        }
    }
}
