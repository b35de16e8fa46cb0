// Stand-in for DOTween (DG.Tweening): tweens, easing and the updater object, driven by the host's frames; not the real library.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InBack, OutBack, OutQuad }

    /// <summary>A running tween: moves its value over its duration, lands on the end value, then calls OnKill once.</summary>
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;      // DOTween's default ease
        internal TweenCallback onKill;
        Func<Action<float>> startup;            // reads the start value on the first update, returns the setter
        Action<float> apply;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
        }

        // One frame; true when the tween is over (finished or its target is gone).
        internal bool Step(float dt)
        {
            if (target == null) return true;   // destroyed target: dropped without callbacks
            if (apply == null) apply = startup();
            elapsed += dt;
            bool done = duration <= 0 || elapsed >= duration;
            apply(done ? 1f : Evaluate(ease, elapsed / duration));
            if (done)
            {
                TweenCallback cb = onKill;
                onKill = null;
                if (cb != null) cb();
            }
            return done;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return t * (2 - t);    // OutQuad
            }
        }

        // Exact end value at e == 1.
        internal static float Lerp(float a, float b, float e) { return e == 1f ? b : a + (b - a) * e; }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
            : base(target, duration, startup) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static Core.DOTweenComponent updater;

        internal static Tweener Add(Tweener t)
        {
            if (updater == null)
            {
                GameObject go = new GameObject();
                go.name = "[DOTween]";
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Core.DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Update(Core.DOTweenComponent from, float dt)
        {
            if (from != updater) return;        // a stale updater left over from before a Reset
            // Tweens started in a callback (OnKill) begin on the next update.
            foreach (Tween t in tweens.ToArray())
            {
                if (tweens.Contains(t) && t.Step(dt)) tweens.Remove(t);
            }
        }

        /// <summary>Host side (not DOTween API): drops every tween; called by Host.Reset.</summary>
        internal static void Reset()
        {
            tweens.Clear();
            updater = null;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The "[DOTween]" object's script: advances all tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(this, Time.deltaTime);
        }
    }
}
