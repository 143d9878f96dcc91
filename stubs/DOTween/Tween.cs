// Small working replacement for DOTween's API used by the game (tween types, runner, settings); not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public enum ShakeRandomnessMode { Full }

    /// <summary>A running tween: after its delay, Apply(t) is called with t going linearly from 0 to 1 over duration.</summary>
    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float delay, duration, elapsed;
        internal bool unscaled, killed;
        internal UnityEngine.Object target;

        internal abstract void Apply(float t);

        internal void Finish()
        {
            killed = true;
            Apply(1);
            onComplete?.Invoke();
        }

        /// <summary>Advances by one frame's time; returns false once the tween is over.</summary>
        internal bool Step()
        {
            if (killed) return false;
            if ((object)target != null && !target) { killed = true; return false; }
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            elapsed += dt;
            if (elapsed >= duration - 1e-5f) { Finish(); return false; } // tolerance for summed frame times
            // t goes straight with time and no ease is applied, unlike DOTween, whose tweens use
            // an OutQuad ease unless SetEase gives another.
            Apply(elapsed / duration);
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Action<float> apply;
        internal override void Apply(float t) => apply(t);
    }

    /// <summary>Hidden DontDestroyOnLoad object that advances every live tween each frame (in LateUpdate).</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Tweens advance here in LateUpdate, unlike DOTween, whose default update type steps them
        /// in Update.
        /// </summary>
        public void LateUpdate() // after Update, coroutines and animations
        {
            foreach (var tw in tweens.ToArray())
            {
                bool live;
                try { live = tw.Step(); }
                catch (Exception e) { tw.killed = true; live = false; Debug.LogException(e); }
                if (!live) tweens.Remove(tw);
            }
        }
    }

    public static class DOTween
    {
        public static Core.TweenerCore<float, float, Plugins.Options.FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Core.TweenerCore<float, float, Plugins.Options.FloatOptions>.Make(null, getter(), endValue, duration, v => setter(v), Lerps.F, Lerps.FAdd);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        /// <summary>Sets the target to the given end value now and tweens back to where it was (plus that value when relative).</summary>
        public static Core.TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this Core.TweenerCore<T1, T2, TPlugOptions> t, bool isRelative = false)
        {
            T2 original = t.start;
            t.start = isRelative ? t.add(original, t.end) : t.end;
            t.end = original;
            t.set(t.start);
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Finish(); else t.killed = true;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal T2 start, end;
        internal Action<T2> set;
        internal Func<T2, T2, float, T2> lerp;
        internal Func<T2, T2, T2> add;

        internal static TweenerCore<T1, T2, TPlugOptions> Make(UnityEngine.Object target, T2 start, T2 end, float duration,
            Action<T2> set, Func<T2, T2, float, T2> lerp, Func<T2, T2, T2> add)
        {
            var tw = new TweenerCore<T1, T2, TPlugOptions> { target = target, start = start, end = end, duration = duration, set = set, lerp = lerp, add = add };
            tw.apply = t => tw.set(t >= 1 ? tw.end : tw.lerp(tw.start, tw.end, t));
            return TweenRunner.Add(tw);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct VectorOptions { }
}
