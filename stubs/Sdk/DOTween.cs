// Stand-in for DOTween (DG.Tweening), the tweening library: DOColor on UI graphics, sprite
// renderers and cameras, and OnComplete. Tweens run in the engine stand-in's frame loop on scaled
// time, call OnComplete once at their end, and die with their target.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal TweenCallback onComplete;
    }
    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static readonly List<Tween> running = new List<Tween>();
        static readonly Action<float> tick = Tick;

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Color(target, () => target.color, c => target.color = c, endValue, duration);
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            Color(target, () => target.color, c => target.color = c, endValue, duration);
        public static Tweener DOColor(this Camera target, Color endValue, float duration) =>
            Color(target, () => target.backgroundColor, c => target.backgroundColor = c, endValue, duration);

        static Tweener Color(Object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            if (!Engine.tickers.Contains(tick))
            {
                running.Clear();
                Engine.tickers.Add(tick);
            }
            // The start color is read here, when the tween is made; DOTween reads it when the
            // tween starts playing, on its first update, so a color set in between is not the one
            // faded from.
            var from = get();
            var t = new Tweener { target = target, duration = duration, apply = p => set(UnityEngine.Color.Lerp(from, end, p)) };
            running.Add(t);
            return t;
        }

        static void Tick(float dt)
        {
            foreach (var t in running.ToList())
            {
                if (t.target == null) { running.Remove(t); continue; }
                t.elapsed += dt;
                try
                {
                    // Progress goes into the lerp as it is, so the fade is linear, unlike DOTween,
                    // whose default ease is OutQuad; the end color is the same either way.
                    t.apply(t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration));
                    if (t.elapsed < t.duration) continue;
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    running.Remove(t);
                    Debug.LogException(e);
                }
            }
        }
    }
}
