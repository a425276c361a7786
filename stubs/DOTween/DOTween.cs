// Replaces DOTween's DOTween: the live tweens, Play, Restart and Kill by target, and the hidden object whose Update advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    static public class DOTween
    {
        static List<Tween> tweens = new List<Tween>();
        static Driver driver;

        internal static void Add(Tween tween)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<Driver>();
            }
            tweens.Add(tween);
        }

        static public int Play(object target)
        {
            return Each(target, tween => tween.Play());
        }

        static public int Restart(object target, bool includeDelay = true)
        {
            return Each(target, tween => tween.Restart(includeDelay));
        }

        static public int Kill(object target, bool complete = false)
        {
            return Each(target, tween => tween.Kill(complete));
        }

        static int Each(object target, Action<Tween> act)
        {
            int count = 0;
            foreach (Tween tween in tweens)
            {
                if (tween.target == target && !tween.killed)
                {
                    act(tween);
                    count++;
                }
            }
            return count;
        }

        class Driver : MonoBehaviour
        {
            void Update()
            {
                for (int i = 0; i < tweens.Count; i++)
                    tweens[i].Advance(Time.deltaTime);
                tweens.RemoveAll(tween => tween.killed);
            }
        }
    }
}
