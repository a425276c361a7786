// Replaces DOTween's ShortcutExtensions: the Transform and CanvasGroup tweens that the files start.
using System;
using UnityEngine;

namespace DG.Tweening
{
    static public class ShortcutExtensions
    {
        static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode mode)
        {
            Tweener tweener = new Tweener(t, get, set, end, duration);
            tweener.rotateMode = mode;
            return tweener;
        }

        // A By tween runs from zero to its value and adds each step's change to the current value.
        static Tweener By(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 by, float duration)
        {
            Vector3 last = Vector3.zero;
            return new Tweener(t, () => last, v => { set(get() + v - last); last = v; }, by, duration);
        }

        static public Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode);
        }

        static public Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, mode);
        }

        /// <summary>
        /// mode is ignored here and in DOBlendableRotateBy, unlike DOTween, which applies it to the
        /// rotation.
        /// </summary>
        static public Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return By(t, () => t.localEulerAngles, v => t.localEulerAngles = v, byValue, duration);
        }

        static public Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return By(t, () => t.eulerAngles, v => t.eulerAngles = v, byValue, duration);
        }

        static public Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        static public Tweener DOBlendableScaleBy(this Transform t, Vector3 byValue, float duration)
        {
            return By(t, () => t.localScale, v => t.localScale = v, byValue, duration);
        }

        static public Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        static public Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => t.position, v => t.position = v, endValue, duration);
        }

        static public Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            return By(t, () => t.localPosition, v => t.localPosition = v, byValue, duration);
        }

        static public Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            return By(t, () => t.position, v => t.position = v, byValue, duration);
        }

        static public Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return new Tweener(g, () => new Vector3(g.alpha, 0, 0), v => g.alpha = v.x, new Vector3(endValue, 0, 0), duration);
        }
    }
}
