// Replaces DOTween's Tweener: tweens a Vector3 (a float in x) from its value at the first update to its end, and its settings.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        Func<Vector3> getter;
        Action<Vector3> setter;
        Vector3 start, end;
        internal RotateMode? rotateMode;

        internal Tweener(UnityEngine.Object owner, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.owner = owner;
            target = owner;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            start = getter();
            if (rotateMode == RotateMode.Fast)
                end = start + new Vector3(Wrap(end.x - start.x), Wrap(end.y - start.y), Wrap(end.z - start.z));
            else if (rotateMode >= RotateMode.WorldAxisAdd)
                end = start + end;
            if (speedBased)
            {
                Vector3 d = end - start;
                duration = Mathf.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) / duration;
            }
        }

        static float Wrap(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }

        internal override void Apply(float ratio)
        {
            setter(start + (end - start) * ratio);
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetSpeedBased(bool isSpeedBased = true)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public Tweener SetTarget(object target)
        {
            this.target = target;
            return this;
        }

        public Tweener SetAutoKill(bool autoKillOnCompletion = true)
        {
            autoKill = autoKillOnCompletion;
            return this;
        }

        public Tweener SetRecyclable(bool recyclable = true)
        {
            // The recyclable flag is ignored in this stub, unlike DOTween, which pools a
            // recyclable tween and reuses it once it is killed.
            return this;
        }
    }
}
