// Replacement for DOTween (DG.Tweening): tweens, sequences and the manager that advances them on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, delayElapsed, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, relative, unscaled, active = true, playing = true, started, complete, inSequence;
        internal int bornFrame;
        internal Action onComplete, onUpdate;

        protected Tween() { bornFrame = Time.frameCount; TweenManager.Add(this); }

        internal abstract void Startup();
        internal abstract void Apply(float t, int loop);
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        internal void Advance(float dt)
        {
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(position + dt);
        }

        internal void Goto(float pos)
        {
            if (!started) { started = true; Startup(); }
            bool done = loops >= 0 && pos >= FullDuration;
            if (done) pos = FullDuration;
            position = pos;
            int loop = 0; float raw = 1f;
            if (done) loop = Math.Max(0, loops - 1);
            else if (duration > 0f) { loop = (int)(pos / duration); raw = (pos - loop * duration) / duration; }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) raw = 1f - raw;
            Apply(Eases.Evaluate(ease, raw), loopType == LoopType.Incremental ? loop : 0);
            onUpdate?.Invoke();
            if (done && !complete)
            {
                complete = true;
                playing = false;
                onComplete?.Invoke();
                if (autoKill && !inSequence) active = false;
            }
        }

        internal void Rewind() { position = 0f; delayElapsed = 0f; complete = false; }

        internal void DoKill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && !complete && loops >= 0) Goto(FullDuration);
            active = false;
            playing = false;
        }

        internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;
    }

    public abstract class Tweener : Tween
    {
        /// <summary>
        /// DOTween's ChangeStartValue also takes an optional new duration; this stub has no such
        /// parameter.
        /// </summary>
        public abstract Tweener ChangeStartValue(object newStartValue);
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false);
        internal abstract void SetFrom();
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();

        internal Sequence() { ease = Ease.Linear; }

        /// <summary>
        /// Append is the only way to add to this stub's Sequence; DOTween's Sequence also offers
        /// Join, Insert, Prepend, intervals and callbacks.
        /// </summary>
        public Sequence Append(Tween t)
        {
            if (t == null) return this;
            t.inSequence = true;
            parts.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.delay + (t.loops < 0 ? t.duration : t.FullDuration);
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(float t, int loop)
        {
            float s = t * duration;
            foreach (var p in parts)
            {
                Tween c = p.Value;
                float local = s - p.Key - c.delay;
                if (local < 0f || !c.active || (c.complete && local >= c.FullDuration)) continue;
                if (c.TargetDestroyed) { c.DoKill(false); continue; }
                c.Goto(Math.Min(local, c.FullDuration));
            }
        }
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutCubic: { float u = 1f - t; return 1f - u * u * u; }
                case Ease.InQuart: return t * t * t * t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                default: return t * (2f - t);
            }
        }
    }

    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked) { hooked = true; FrameLoop.Tick += Update; FrameLoop.Resetting += tweens.Clear; }
            tweens.Add(t);
        }

        private static void Update()
        {
            int frame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.inSequence || !t.playing || t.bornFrame == frame) continue;
                if (t.TargetDestroyed) { t.DoKill(false); continue; }
                try { t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { Debug.LogWarning("DOTween: tween stopped after an error: " + e); t.DoKill(false); }
            }
            tweens.RemoveAll(t => !t.active || t.inSequence);
        }
    }
}

namespace DG.Tweening.Core
{
    // A tween of one value of type T through a getter and a setter; `custom` replaces the plain interpolation (paths, jumps, shakes).
    internal sealed class TweenerCore<T> : Tweener
    {
        internal Func<T> getter;
        internal Action<T> setter;
        internal T start, end;
        internal bool startSet, snapping;
        internal Func<T, T, float, T> custom;
        internal Action onStartup;
        internal Path path;

        internal TweenerCore(Func<T> getter, Action<T> setter, T end, float duration)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration;
        }

        internal override void Startup()
        {
            if (!startSet) start = getter != null ? getter() : default(T);
            startSet = true;
            if (relative) end = Values.Add(start, end);
            onStartup?.Invoke();
        }

        internal override void Apply(float t, int loop)
        {
            T v = custom != null ? custom(start, end, t) : Values.Lerp(start, end, t + loop);
            setter(snapping ? Values.Round(v) : v);
        }

        internal override void SetFrom()
        {
            T current = getter != null ? getter() : default(T);
            start = relative ? Values.Add(current, end) : end;
            end = current;
            startSet = started = true;
            relative = false;
            onStartup?.Invoke();
            setter(start);
        }

        public override Tweener ChangeStartValue(object newStartValue)
        {
            start = Convert<T>(newStartValue);
            startSet = started = true;
            Rewind();
            return this;
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false)
        {
            end = Convert<T>(newEndValue);
            if (snapStartValue) { start = getter != null ? getter() : default(T); startSet = started = true; }
            Rewind();
            return this;
        }

        private static TV Convert<TV>(object v) => v is TV x ? x : (TV)System.Convert.ChangeType(v, typeof(TV));
    }

    // Arithmetic of the value types the tweens animate.
    internal static class Values
    {
        internal static T Lerp<T>(T a, T b, float t)
        {
            object r;
            switch (a)
            {
                case float f: r = f + ((float)(object)b - f) * t; break;
                case int i: r = (int)Math.Round(i + ((int)(object)b - i) * (double)t); break;
                case Vector3 v: r = v + ((Vector3)(object)b - v) * t; break;
                case Vector2 v: r = v + ((Vector2)(object)b - v) * t; break;
                case Color c: r = c + ((Color)(object)b - c) * t; break;
                case Quaternion q: r = Quaternion.Slerp(q, (Quaternion)(object)b, t); break;
                default: throw new NotSupportedException(typeof(T).Name);
            }
            return (T)r;
        }

        internal static T Add<T>(T a, T b)
        {
            object r;
            switch (a)
            {
                case float f: r = f + (float)(object)b; break;
                case int i: r = i + (int)(object)b; break;
                case Vector3 v: r = v + (Vector3)(object)b; break;
                case Vector2 v: r = v + (Vector2)(object)b; break;
                case Color c: r = c + (Color)(object)b; break;
                case Quaternion q: r = q * (Quaternion)(object)b; break;
                default: throw new NotSupportedException(typeof(T).Name);
            }
            return (T)r;
        }

        internal static T Round<T>(T a)
        {
            switch (a)
            {
                case float f: return (T)(object)(float)Math.Round(f);
                case Vector3 v: return (T)(object)new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                case Vector2 v: return (T)(object)new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
                default: return a;
            }
        }
    }

    // A path through waypoints (linear or Catmull-Rom), sampled at even distances along its length.
    internal sealed class Path
    {
        private readonly List<Vector3> samples = new List<Vector3>();
        private readonly List<float> lengths = new List<float>();

        internal Path(Vector3 from, Vector3[] waypoints, PathType type, int resolution)
        {
            var pts = new List<Vector3> { from };
            pts.AddRange(waypoints);
            int steps = type == PathType.Linear ? 1 : Math.Max(1, resolution);
            samples.Add(from);
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3 p0 = pts[Math.Max(0, i - 1)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(pts.Count - 1, i + 2)];
                for (int k = 1; k <= steps; k++)
                {
                    float t = (float)k / steps;
                    samples.Add(type == PathType.Linear ? p2 : CatmullRom(p0, p1, p2, p3, t));
                }
            }
            lengths.Add(0f);
            for (int i = 1; i < samples.Count; i++) lengths.Add(lengths[i - 1] + (samples[i] - samples[i - 1]).magnitude);
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        internal Vector3 GetPoint(float percentage)
        {
            float total = lengths[lengths.Count - 1];
            if (samples.Count == 1 || total <= 0f) return samples[samples.Count - 1];
            float d = Mathf.Clamp01(percentage) * total;
            int i = lengths.BinarySearch(d);
            if (i >= 0) return samples[i];
            i = ~i;
            if (i >= samples.Count) return samples[samples.Count - 1];
            float seg = lengths[i] - lengths[i - 1];
            return samples[i - 1] + (samples[i] - samples[i - 1]) * (seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
        }
    }
}
