// Replaces DOTween's Tween: delay, duration, ease, play state and target of one tween, advanced by DOTween's driver.
using UnityEngine;
using static System.MathF;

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
            Apply(Evaluate(ease, t));
        }

        static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c2 = c1 * 1.525f, c3 = c1 + 1, c4 = 2 * PI / 3, c5 = 2 * PI / 4.5f;
            switch (ease)
            {
                case Ease.Unset:
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InSine: return 1 - Cos(t * PI / 2);
                case Ease.OutSine: return Sin(t * PI / 2);
                case Ease.InOutSine: return (1 - Cos(PI * t)) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Pow(2 - 2 * t, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Pow(2 - 2 * t, 3) / 2;
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * Pow(t, 4) : 1 - Pow(2 - 2 * t, 4) / 2;
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1 - Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * Pow(t, 5) : 1 - Pow(2 - 2 * t, 5) / 2;
                case Ease.InExpo: return t == 0 ? 0 : Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? Pow(2, 20 * t - 10) / 2 : (2 - Pow(2, 10 - 20 * t)) / 2;
                case Ease.InCirc: return 1 - Sqrt(1 - t * t);
                case Ease.OutCirc: return Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - Sqrt(1 - 4 * t * t)) / 2 : (Sqrt(1 - Pow(2 - 2 * t, 2)) + 1) / 2;
                case Ease.InElastic: return t == 0 || t == 1 ? t : -Pow(2, 10 * t - 10) * Sin((10 * t - 10.75f) * c4);
                case Ease.OutElastic: return t == 0 || t == 1 ? t : Pow(2, -10 * t) * Sin((10 * t - 0.75f) * c4) + 1;
                case Ease.InOutElastic: return t == 0 || t == 1 ? t : t < 0.5f ? -Pow(2, 20 * t - 10) * Sin((20 * t - 11.125f) * c5) / 2 : Pow(2, 10 - 20 * t) * Sin((20 * t - 11.125f) * c5) / 2 + 1;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * Pow(t - 1, 3) + c1 * Pow(t - 1, 2);
                case Ease.InOutBack: return t < 0.5f ? Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2 : (Pow(2 * t - 2, 2) * ((c2 + 1) * (2 * t - 2) + c2) + 2) / 2;
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                // Flash, InFlash, OutFlash and InOutFlash fall here and run linearly in this stub,
                // unlike DOTween, which gives them flashing curves.
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (t < 1 / d1)
                return n1 * t * t;
            if (t < 2 / d1)
                return n1 * (t -= 1.5f / d1) * t + 0.75f;
            if (t < 2.5f / d1)
                return n1 * (t -= 2.25f / d1) * t + 0.9375f;
            return n1 * (t -= 2.625f / d1) * t + 0.984375f;
        }

        internal abstract void Startup();

        internal abstract void Apply(float ratio);
    }
}
