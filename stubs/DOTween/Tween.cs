// Replaces DOTween's Tween: delay, duration, ease, play state and target of one tween, advanced by DOTween's driver.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal Object owner;
        internal float delay, duration, elapsedDelay, position;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, autoKill = true, playing = true, started, complete, killed;

        public bool IsInitialized()
        {
            return started;
        }

        public void Rewind(bool includeDelay = true)
        {
            if (killed)
                return;
            playing = false;
            complete = false;
            elapsedDelay = includeDelay ? 0 : delay;
            GoTo(0);
        }

        internal void Restart(bool includeDelay)
        {
            Rewind(includeDelay);
            playing = !killed;
        }

        internal void Play()
        {
            playing = !killed && !complete;
        }

        internal void Kill(bool completeFirst)
        {
            if (completeFirst && !killed)
                GoTo(float.MaxValue);
            killed = true;
        }

        internal void Advance(float dt)
        {
            if (owner == null)
                killed = true;
            if (killed || !playing)
                return;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                    return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            GoTo(position + dt);
            if (position >= duration)
            {
                playing = false;
                complete = true;
                killed = autoKill;
            }
        }

        void GoTo(float time)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            position = Mathf.Min(time, duration);
            float t = duration > 0 ? position / duration : 1;
            switch (ease)
            {
                case Ease.InQuad: t = t * t; break;
                case Ease.OutQuad: t = t * (2 - t); break;
                case Ease.InOutQuad: t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t; break;
                case Ease.InCubic: t = t * t * t; break;
                case Ease.OutCubic: t = 1 - (1 - t) * (1 - t) * (1 - t); break;
            }
            Apply(t);
        }

        internal abstract void Startup();

        internal abstract void Apply(float ratio);
    }
}
