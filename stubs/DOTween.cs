// Stand-in for DOTween (DG.Tweening): linear tweens that advance on the engine's tick.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal static List<Tween> all = new();
        object target;
        Action<float> set;
        float from, to, duration, time;
        Action done;

        internal static Tween Run(object target, float from, float to, float duration, Action<float> set)
        {
            var tween = new Tween { target = target, from = from, to = to, duration = duration, set = set };
            all.Add(tween);
            return tween;
        }

        public Tween OnComplete(Action action) { done = action; return this; }
        internal static int Kill(object target) => all.RemoveAll(t => t.target == target);

        internal static void Step(float seconds)
        {
            foreach (var t in all.ToList().Where(all.Contains))
            {
                t.time += seconds;
                float p = t.duration <= 0 ? 1 : Math.Min(t.time / t.duration, 1);
                t.set(t.from + (t.to - t.from) * p);
                if (p < 1) continue;
                all.Remove(t);
                t.done?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOValue(this Slider target, float endValue, float duration) => Tween.Run(target, target.value, endValue, duration, v => target.value = v);
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) => Tween.Run(target, target.alpha, endValue, duration, v => target.alpha = v);
        public static int DOKill(this Component target) => Tween.Kill(target);
    }
}
