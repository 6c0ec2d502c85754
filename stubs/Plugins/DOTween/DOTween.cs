// Stand-in for the DOTween plug-in (DG.Tweening): a small tween engine written from what the game
// scripts call. Tweens really run: a runner component on a DontDestroyOnLoad object "[DOTween]"
// advances them every frame by Time.deltaTime (Time.unscaledDeltaTime after SetUpdate(true)).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic,
        InOutCubic, InExpo, OutExpo, InBack, OutBack, InOutBack, InBounce, OutBounce, InElastic, OutElastic
    }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>Base of every tween: timing, loops, ease, id, completion.</summary>
    public abstract class Tween
    {
        internal object id, target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, independent, started, nested;
        internal bool active = true;
        internal bool dead;                 // stopped because its target was destroyed
        internal TweenCallback onComplete;

        internal bool TargetGone => target is UnityEngine.Object o && o == null;

        /// <summary>Stops the tween; with complete it first jumps to its end (firing OnComplete).</summary>
        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete(); else active = false;
        }

        /// <summary>Moves time on; returns the time left over when it finished during this step, else -1.</summary>
        internal float Advance(float dt)
        {
            if (!active) return -1f;
            if (TargetGone) { dead = true; active = false; return -1f; }
            if (!started)
            {
                if (delay > dt) { delay -= dt; return -1f; }
                dt -= delay; delay = 0f;
                started = true;
                Startup();
            }
            float left = Run(dt);
            if (left >= 0f) Finish();
            return left;
        }

        internal void Complete()
        {
            if (!active) return;
            if (TargetGone) { dead = true; active = false; return; }
            if (!started) { started = true; Startup(); }
            JumpToEnd();
            Finish();
        }

        void Finish()
        {
            active = false;
            // As the plug-in's safe mode does, a failing callback is logged and the other tweens go on.
            try { onComplete?.Invoke(); }
            catch (Exception e) { Debug.LogError("DOTween OnComplete: " + e); }
        }

        internal abstract void Startup();
        internal abstract float Run(float dt);
        internal abstract void JumpToEnd();
    }

    /// <summary>A tween of one value from its start (read when the tween starts) to an end value.</summary>
    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;       // eased position: 0 = start, 1 = end (more with Incremental loops)

        internal Tweener(object target, float duration) { this.target = target; this.duration = duration; }

        internal override void Startup() => startup?.Invoke();

        internal override float Run(float dt)
        {
            if (duration <= 0f) { JumpToEnd(); return dt; }
            elapsed += dt;
            while (elapsed >= duration)
            {
                Render(loop, 1f);
                if (loops >= 0 && loop + 1 >= loops) return elapsed - duration;
                loop++;
                elapsed -= duration;
            }
            Render(loop, elapsed / duration);
            return -1f;
        }

        internal override void JumpToEnd()
        {
            // An endless tween ends where one forward pass ends (a Yoyo on its end value).
            int last = loops >= 0 ? loops - 1 : loopType == LoopType.Yoyo ? loop - loop % 2 : loop;
            Render(Math.Max(last, 0), 1f);
        }

        void Render(int index, float f)
        {
            bool back = loopType == LoopType.Yoyo && index % 2 == 1;
            float e = Easing.Evaluate(ease, back ? 1f - f : f);
            apply(loopType == LoopType.Incremental ? index + e : e);
        }
    }

    /// <summary>Plays appended tweens one after another, once (no caller loops a sequence);
    /// nested tweens are driven only by it.</summary>
    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int current;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.nested = true;
            items.Add(t);
            return this;
        }

        internal override void Startup() { }

        internal override float Run(float dt)
        {
            while (current < items.Count)
            {
                Tween t = items[current];
                float left = t.active ? t.Advance(dt) : dt;
                if (t.dead) { dead = true; active = false; return -1f; }
                if (left < 0f) return -1f;
                dt = left;
                current++;
            }
            return dt;
        }

        internal override void JumpToEnd()
        {
            for (; current < items.Count; current++)
            {
                items[current].Complete();
                if (items[current].dead) { dead = true; active = false; return; }
            }
        }
    }

    /// <summary>Settings chained on a tween; each returns the tween itself.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(loops, 1); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = delay; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (!t.started) t.relative = isRelative; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        /// <summary>Nothing to set up here: the runner is made when the first tween starts.</summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly) { }

        /// <summary>Kills every tween (not nested in a sequence) whose id or target is targetOrId.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.nested || !(Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            ShortcutExtensions.Make(null, () => getter(), v => setter(v), endValue, duration);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            var t = new Tweener(null, duration);
            int a = 0, b = 0;
            t.startup = () => { a = getter(); b = t.relative ? a + endValue : endValue; };
            t.apply = p => setter((int)Math.Round(a + (b - a) * (double)p));
            return Add(t);
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                // A new runner (the old one was destroyed) starts from an empty list.
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && !t.nested) t.Advance(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => !t.active || t.nested);
        }
    }

    /// <summary>Lives on "[DOTween]" and advances the tweens once a frame.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Update();
    }

    static class Easing
    {
        const float S = 1.70158f, PI = (float)Math.PI;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * PI / 2f);
                case Ease.InOutSine: return (1f - Mathf.Cos(PI * t)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Pow(2f - 2f * t, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(2f - 2f * t, 3) / 2f;
                case Ease.InExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InBack: return t * t * ((S + 1f) * t - S);
                case Ease.OutBack: return 1f - Evaluate(Ease.InBack, 1f - t);
                case Ease.InOutBack: return t < 0.5f ? Evaluate(Ease.InBack, 2f * t) / 2f : 0.5f + Evaluate(Ease.OutBack, 2f * t - 1f) / 2f;
                case Ease.InBounce: return 1f - Evaluate(Ease.OutBounce, 1f - t);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1f / d) return n * t * t;
                    if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d; return n * t * t + 0.984375f;
                case Ease.InElastic: return 1f - Evaluate(Ease.OutElastic, 1f - t);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * PI / 3f) + 1f;
                default: return 1f - (1f - t) * (1f - t); // OutQuad, the default ease
            }
        }

        static float Pow(float x, int n) { float r = 1f; while (n-- > 0) r *= x; return r; }
    }
}
