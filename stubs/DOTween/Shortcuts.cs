// Small working replacement for DOTween's shortcut extensions used by the game (Transform, Camera, Material,
// SpriteRenderer, UI Graphic/Image); not DOTween's code.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Lerps
    {
        internal static readonly Func<float, float, float, float> F = (a, b, t) => a + (b - a) * t;
        internal static readonly Func<float, float, float> FAdd = (a, b) => a + b;
        internal static readonly Func<Vector3, Vector3, float, Vector3> V = (a, b, t) => a + (b - a) * t;
        internal static readonly Func<Vector3, Vector3, Vector3> VAdd = (a, b) => a + b;
        internal static readonly Func<Color, Color, float, Color> C = (a, b, t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        internal static readonly Func<Color, Color, Color> CAdd = (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vec(UnityEngine.Object target, Vector3 start, Vector3 end, float duration, bool snapping, Action<Vector3> set)
            => TweenerCore<Vector3, Vector3, VectorOptions>.Make(target, start, end, duration,
                snapping ? v => set(new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z))) : set, V, VAdd);

        internal static TweenerCore<Color, Color, ColorOptions> Col(UnityEngine.Object target, Color start, Color end, float duration, Action<Color> set)
            => TweenerCore<Color, Color, ColorOptions>.Make(target, start, end, duration, set, C, CAdd);

        internal static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        static readonly System.Random rng = new System.Random(12345);

        /// <summary>Moves x/y of a position randomly within strength (shrinking with fadeOut) and ends where it started.</summary>
        internal static Tweener Shake(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, float duration, float strength, bool snapping, bool fadeOut)
        {
            Vector3 origin = get();
            var tw = new Tweener { target = target, duration = duration };
            tw.apply = t =>
            {
                if (t >= 1) { set(origin); return; }
                float s = strength * (fadeOut ? 1 - t : 1), ang = (float)(rng.NextDouble() * Math.PI * 2), r = (float)rng.NextDouble() * s;
                var p = new Vector3(origin.x + Mathf.Cos(ang) * r, origin.y + Mathf.Sin(ang) * r, origin.z);
                set(snapping ? new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z) : p);
            };
            return TweenRunner.Add(tw);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// vibrato, randomness and randomnessMode are ignored here and in the Transform overload
        /// below. Instead, each frame picks a fresh random offset in x and y within the current
        /// strength. This is unlike DOTween, where vibrato sets how much the target shakes and
        /// randomness how far each shake's direction may turn.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90,
            bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            Transform tr = target.transform;
            return Lerps.Shake(target, () => tr.localPosition, v => tr.localPosition = v, duration, strength, false, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
            => Lerps.Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, snapping, fadeOut);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
            => Lerps.Col(target, target.color, endValue, duration, c => target.color = c);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Lerps.Vec(target, target.position, endValue, duration, snapping, v => target.position = v);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.position;
            return Lerps.Vec(target, p, new Vector3(endValue, p.y, p.z), duration, snapping, v => { var q = target.position; q.x = v.x; target.position = q; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            Vector3 p = target.position;
            return Lerps.Vec(target, p, new Vector3(p.x, endValue, p.z), duration, snapping, v => { var q = target.position; q.y = v.y; target.position = q; });
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => Lerps.Vec(target, target.localScale, endValue, duration, false, v => target.localScale = v);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            Vector3 s = target.localScale;
            return Lerps.Vec(target, s, new Vector3(s.x, endValue, s.z), duration, false, v => { var q = target.localScale; q.y = v.y; target.localScale = q; });
        }
    }

    public static class DOTweenModuleSprite
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Lerps.Col(target, target.color, endValue, duration, c => target.color = c);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
            => Lerps.Col(target, target.color, Lerps.Alpha(target.color, endValue), duration, c => target.color = c);
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
            => Lerps.Col(target, target.color, Lerps.Alpha(target.color, endValue), duration, c => target.color = c);

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => TweenerCore<float, float, FloatOptions>.Make(target, target.fillAmount, Mathf.Clamp01(endValue), duration, v => target.fillAmount = v, Lerps.F, Lerps.FAdd);
    }
}
