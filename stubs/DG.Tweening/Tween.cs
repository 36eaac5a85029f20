// Stand-in for the DOTween tween library's core (DG.Tweening): tweens, eases, the settings chained
// onto them (SetDelay, SetEase, From, OnComplete) and DOTween.To. A runner behaviour on an object
// kept across scene loads advances every tween each frame by the scaled frame time.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutSine,
        InOutSine,
        OutQuad,
        InBack,
        OutBack,
        InOutBack
    }

    public enum RotateMode
    {
        /// <summary>Each euler axis turns the shorter way.</summary>
        Fast,
        /// <summary>Each euler axis turns the full difference, also beyond 360 degrees.</summary>
        FastBeyond360
    }

    public abstract class Tween
    {
        /// <summary>Called once when the tween reaches its end (not when its target was destroyed).</summary>
        public TweenCallback onComplete;

        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int createdFrame;
        internal bool started;

        /// <summary>Takes the start value (when the delay is over).</summary>
        internal abstract void Begin();

        /// <summary>Sets the value at the eased fraction of the way, or exactly the end.</summary>
        internal abstract void Apply(float eased, bool end);

        /// <summary>Advances by dt seconds; true when the tween is over (completed or target gone).</summary>
        internal bool Advance(float dt)
        {
            if (!ReferenceEquals(target, null) && target.destroyed)
            {
                return true;
            }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 1e-5f)
                {
                    return false;
                }
                dt = Mathf.Max(0f, -delay);
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += dt;
            if (elapsed >= duration - 1e-5f)
            {
                Apply(1f, true);
                return true;
            }
            Apply(Evaluate(ease, elapsed / duration), false);
            return false;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f;
            const float c2 = c1 * 1.525f;
            const float c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.OutSine:
                    return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine:
                    return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack:
                    return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? (2f * t) * (2f * t) * ((c2 + 1f) * 2f * t - c2) / 2f
                        : ((2f * t - 2f) * (2f * t - 2f) * ((c2 + 1f) * (2f * t - 2f) + c2) + 2f) / 2f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    /// <summary>A tween of one value, kept as a Vector3 (a single float uses x).</summary>
    public class Tweener : Tween
    {
        internal enum Kind { Plain, RotateFast, Punch }

        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 startValue;
        internal Vector3 endValue;
        internal bool hasStart;
        internal Kind kind;
        internal int vibrato;
        internal float elasticity;

        /// <summary>Runs the tween from the given value to its end value.</summary>
        public Tweener From(Vector3 fromValue, bool setImmediately = true)
        {
            startValue = fromValue;
            hasStart = true;
            if (setImmediately)
            {
                setter(fromValue);
            }
            return this;
        }

        public Tweener From(float fromValue, bool setImmediately = true)
        {
            return From(new Vector3(fromValue, 0f, 0f), setImmediately);
        }

        internal override void Begin()
        {
            if (!hasStart)
            {
                startValue = getter();
                hasStart = true;
            }
            if (kind == Kind.RotateFast)
            {
                // The end is moved to the shorter way round on each axis.
                endValue = new Vector3(
                    startValue.x + Mathf.DeltaAngle(startValue.x, endValue.x),
                    startValue.y + Mathf.DeltaAngle(startValue.y, endValue.y),
                    startValue.z + Mathf.DeltaAngle(startValue.z, endValue.z));
            }
        }

        internal override void Apply(float eased, bool end)
        {
            if (kind == Kind.Punch)
            {
                // Swings vibrato times about the start, dying away; the back swings are scaled
                // by elasticity; the end is the start again.
                float t = end ? 1f : eased;
                float wave = Mathf.Sin(t * vibrato * Mathf.PI);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                setter(end ? startValue : startValue + endValue * (wave * (1f - t)));
                return;
            }
            setter(end ? endValue : Vector3.LerpUnclamped(startValue, endValue, eased));
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenRunner.Float(null, () => getter(), v => setter(v), endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>Advances the tweens; lives on a "[DOTween]" object kept across scene loads.</summary>
    public class TweenRunner : MonoBehaviour
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;
        static bool hooked;

        internal static Tweener Vector(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            var t = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            Add(t);
            return t;
        }

        internal static Tweener Float(UnityEngine.Object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Vector(target, () => new Vector3(getter(), 0f, 0f), v => setter(v.x), new Vector3(endValue, 0f, 0f), duration);
        }

        static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.OnReset += () =>
                {
                    tweens.Clear();
                    runner = null;
                };
            }
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            // A tween made during a frame starts moving in the next frame.
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.createdFrame >= Time.frameCount || !tweens.Contains(t))
                {
                    continue;
                }
                bool completed;
                try
                {
                    if (!t.Advance(Time.deltaTime))
                    {
                        continue;
                    }
                    completed = ReferenceEquals(t.target, null) || !t.target.destroyed;
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: a failing tween is dropped and logged.
                    tweens.Remove(t);
                    Debug.LogException(e);
                    continue;
                }
                tweens.Remove(t);
                if (completed && t.onComplete != null)
                {
                    try
                    {
                        t.onComplete();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
