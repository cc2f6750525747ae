// Replacement for DOTween (DG.Tweening): the static entry points, the virtual tweens and the settings/control calls on tweens.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>
        /// Does nothing here; real DOTween's Init sets up its manager and settings and returns an
        /// object for chaining further settings.
        /// </summary>
        public static void Init() { }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) => new TweenerCore<float>(getter, setter, endValue, duration);
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration) => new TweenerCore<int>(getter, setter, endValue, duration);
        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) => new TweenerCore<Vector3>(getter, setter, endValue, duration);

        public static Sequence Sequence() => new Sequence();

        /// <summary>
        /// Only tweens whose target is this object are matched here; real DOTween also matches
        /// tween ids, and returns the number killed, as its KillAll and PauseAll do.
        /// </summary>
        public static void Kill(object target, bool complete = false)
        {
            foreach (Tween t in TweenManager.tweens.ToArray()) if (t.active && !t.inSequence && ReferenceEquals(t.target, target)) t.DoKill(complete);
        }

        public static void KillAll(bool complete = false)
        {
            foreach (Tween t in TweenManager.tweens.ToArray()) if (!t.inSequence) t.DoKill(complete);
        }

        public static void PauseAll()
        {
            foreach (Tween t in TweenManager.tweens) t.playing = false;
        }

        /// <summary>
        /// The destroy flag is ignored here; in real DOTween it also destroys DOTween's own
        /// component.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            foreach (Tween t in TweenManager.tweens) { t.active = false; t.playing = false; }
            TweenManager.tweens.Clear();
        }

        // Tweens are not pooled here, so there is no cache to empty.
        public static void ClearCachedTweens() { }

        public static void Restart(object target, bool includeDelay = true, float changeDelayTo = -1f)
        {
            foreach (Tween t in TweenManager.tweens.ToArray())
            {
                if (!t.active || t.inSequence || !ReferenceEquals(t.target, target)) continue;
                if (changeDelayTo >= 0f) t.delay = changeDelayTo;
                t.Rewind();
                if (!includeDelay) t.delayElapsed = t.delay;
                if (t.started) t.Goto(0f);
                t.playing = true;
            }
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, Action<float> onVirtualUpdate)
        {
            float value = from;
            return new TweenerCore<float>(() => value, x => { value = x; onVirtualUpdate(x); }, to, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { if (t != null) t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.unscaled = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { if (t != null && !t.started) t.relative = true; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, Action action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T From<T>(this T t) where T : Tweener { if (t != null && t.active) t.SetFrom(); return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active) t.playing = !t.complete; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
        public static bool IsActive(this Tween t) => t != null && t.active;

        public static void ForceInit(this Tween t)
        {
            if (t != null && t.active && !t.started) { t.started = true; t.Startup(); }
        }

        public static Vector3 PathGetPoint(this Tween t, float pathPercentage)
        {
            var p = t as TweenerCore<Vector3>;
            if (p == null || p.path == null) return Vector3.zero;
            if (!p.started) t.ForceInit();
            return p.path.GetPoint(pathPercentage);
        }
    }
}
