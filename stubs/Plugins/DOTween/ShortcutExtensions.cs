// Stand-in for the DOTween plug-in's shortcut extensions (DG.Tweening): the DO* calls on Transform,
// RectTransform and UI graphics that the game scripts use, built on the tween engine in DOTween.cs.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Transform

        /// <summary>Fast: shortest way to the end angles; FastBeyond360: the full euler difference
        /// (the end value itself with SetRelative); WorldAxisAdd/LocalAxisAdd: the end value is a
        /// rotation added about the world (parent for DOLocalRotate) or local axes, applied step by
        /// step so several such tweens on one transform add up.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, true, endValue, duration, mode);

        /// <summary>
        /// This stub takes no snapping argument here, nor on DOLocalMove and DOAnchorPos, unlike
        /// DOTween, where an optional snapping flag rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Make(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Make(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);

        // RectTransform

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);

        // UI graphics (Image, Text, ...)

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            Make(target, () => target.color, v => target.color = v, endValue, duration);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Make(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);

        /// <summary>Kills the tweens of this component; with complete they first jump to their end.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        // Builders

        internal static Tweener Make(object target, Func<float> get, Action<float> set, float end, float d) =>
            Make(target, get, set, end, d, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        static Tweener Make(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float d) =>
            Make(target, get, set, end, d, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        static Tweener Make(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) =>
            Make(target, get, set, end, d, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        static Tweener Make(object target, Func<Color> get, Action<Color> set, Color end, float d) =>
            Make(target, get, set, end, d, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float d, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new Tweener(target, d);
            T a = default, b = default;
            t.startup = () => { a = get(); b = t.relative ? add(a, end) : end; };
            t.apply = p => set(lerp(a, b, p));
            return DOTween.Add(t);
        }

        static Tweener Rotate(Transform tr, bool local, Vector3 end, float d, RotateMode mode)
        {
            var t = new Tweener(tr, d);
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                float done = 0f;
                t.apply = p =>
                {
                    Quaternion q = Quaternion.Euler(end * (p - done));
                    done = p;
                    // Normalised so that endless spins do not drift.
                    if (mode == RotateMode.LocalAxisAdd)
                    {
                        if (local) tr.localRotation = (tr.localRotation * q).normalized; else tr.rotation = (tr.rotation * q).normalized;
                    }
                    else if (local) tr.localRotation = (q * tr.localRotation).normalized;
                    else tr.rotation = (q * tr.rotation).normalized;
                };
                return DOTween.Add(t);
            }
            Vector3 start = default, change = default;
            t.startup = () =>
            {
                start = local ? tr.localEulerAngles : tr.eulerAngles;
                change = t.relative ? end : end - start;
                if (mode == RotateMode.Fast && !t.relative)
                    change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            };
            t.apply = p =>
            {
                Quaternion q = Quaternion.Euler(start + change * p);
                if (local) tr.localRotation = q; else tr.rotation = q;
            };
            return DOTween.Add(t);
        }

        static float Shortest(float a)
        {
            a %= 360f;
            if (a > 180f) a -= 360f; else if (a < -180f) a += 360f;
            return a;
        }
    }
}
