// Stand-in for DOTween (DG.Tweening): sequences of callbacks and eased float/Vector3 tweens,
// advanced once a frame by EngineHost.Step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InExpo,
        OutExpo,
        InQuint,
        OutBounce,
        OutElastic,
    }

    public abstract class Tween
    {
        internal Ease ease;
        internal float elapsed;
        internal bool killed;

        // Shows the tween at time t after its start; true once it is complete.
        internal abstract bool Goto(float t);
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        readonly float duration;
        Vector3? start;

        // Plays on its own unless it is inserted into a sequence.
        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            DOTween.playing.Add(this);
        }

        // The start value is read when the tween first runs, not when it is made.
        internal override bool Goto(float t)
        {
            start ??= getter();
            float p = duration > 0 ? t / duration : 1;
            setter(p >= 1 ? end : start.Value + (end - start.Value) * Evaluate(p));
            return p >= 1;
        }

        float Evaluate(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            switch (ease)
            {
                case Ease.InExpo:
                    return p <= 0 ? 0 : MathF.Pow(2, 10 * p - 10);
                case Ease.OutExpo:
                    return 1 - MathF.Pow(2, -10 * p);
                case Ease.InQuint:
                    return p * p * p * p * p;
                case Ease.OutElastic:
                    return p <= 0 ? 0 : MathF.Pow(2, -10 * p) * MathF.Sin((p * 10 - 0.75f) * MathF.PI * 2 / 3) + 1;
                case Ease.OutBounce:
                    if (p < 1 / d)
                        return n * p * p;
                    if (p < 2 / d)
                        return n * (p -= 1.5f / d) * p + 0.75f;
                    if (p < 2.5f / d)
                        return n * (p -= 2.25f / d) * p + 0.9375f;
                    return n * (p -= 2.625f / d) * p + 0.984375f;
                default:
                    return p;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        // Sorted by position, stable in insertion order; a finished item is dropped.
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.playing.Remove(t);
            return Add((atPosition, t, null));
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add((atPosition, null, callback));

        public void PlayForward()
        {
        }

        Sequence Add((float at, Tween, TweenCallback) item)
        {
            int i = items.FindIndex(x => x.at > item.at);
            items.Insert(i < 0 ? items.Count : i, item);
            return this;
        }

        internal override bool Goto(float t)
        {
            for (int i = 0; i < items.Count && items[i].at <= t; i++)
            {
                (float at, Tween tween, TweenCallback callback) = items[i];
                if (tween != null && !tween.Goto(t - at))
                    continue;
                items.RemoveAt(i--);
                try
                {
                    callback?.Invoke();
                }
                catch (Exception e)
                {
                    EngineHost.LogException(e);
                }
            }
            return items.Count == 0;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            playing.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(() => new Vector3(getter(), 0), v => setter(v.x), new Vector3(endValue, 0), duration);
        }

        public static void KillAll()
        {
            playing.ForEach(t => t.killed = true);
            playing.Clear();
        }

        // A tween starts on the first update after it is made, then follows Time.deltaTime.
        internal static void Advance(float dt)
        {
            foreach (Tween t in playing.ToArray())
            {
                try
                {
                    if (t.killed || t.Goto(t.elapsed += dt))
                        playing.Remove(t);
                }
                catch (Exception e)
                {
                    playing.Remove(t);
                    EngineHost.LogException(e);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(() => target.localPosition, v => target.localPosition = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
