// Replacement for DOTween (DG.Tweening): the shortcut tweens on engine components, as the callers use them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random();

        private static TweenerCore<T> Make<T>(object target, Func<T> getter, Action<T> setter, T end, float duration, bool snapping = false)
        {
            return new TweenerCore<T>(getter, setter, end, duration) { target = target, snapping = snapping };
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => Make(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.position.x, v => { Vector3 p = t.position; p.x = v; t.position = p; }, endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, endValue, duration, snapping);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
            => Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.localPosition.x, v => { Vector3 p = t.localPosition; p.x = v; t.localPosition = p; }, endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
            => Make(t, () => t.localPosition.y, v => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; }, endValue, duration, snapping);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => Make(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.x, v => { Vector3 s = t.localScale; s.x = v; t.localScale = s; }, endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
            => Make(t, () => t.localScale.y, v => { Vector3 s = t.localScale; s.y = v; t.localScale = s; }, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            switch (mode)
            {
                case RotateMode.FastBeyond360:
                    return Make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
                case RotateMode.LocalAxisAdd:
                    Quaternion from = Quaternion.identity;
                    var tw = Make(t, () => Vector3.zero, v => t.rotation = from * Quaternion.Euler(v), endValue, duration);
                    tw.onStartup = () => from = t.rotation;
                    return tw;
                default:
                    return Make(t, () => t.rotation, v => t.rotation = v, Quaternion.Euler(endValue), duration);
            }
        }
        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => Make(t, () => t.rotation, v => t.rotation = v, endValue, duration);
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => Make(t, () => t.localRotation, v => t.localRotation = v, endValue, duration);

        /// <summary>
        /// DOTween returns a Sequence from DOJump, but this stub returns a single Tweener. Its
        /// custom step adds one arc per jump to the straight move, and each arc peaks at jumpPower
        /// above that line (f = 0.5 gives 4 × 0.5 × 0.5 = 1).
        /// </summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            var tw = Make(t, () => t.position, v => t.position = v, endValue, duration, snapping);
            tw.custom = (s, e, k) =>
            {
                float f = k * jumps % 1f;
                if (k >= 1f) f = 0f;
                return s + (e - s) * k + Vector3.up * (jumpPower * 4f * f * (1f - f));
            };
            return tw;
        }

        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10)
        {
            var tw = Make(t, () => t.position, v => t.position = v, Vector3.zero, duration);
            tw.onStartup = () => tw.path = new Path(tw.start, path, pathType, resolution);
            tw.custom = (s, e, k) => tw.path.GetPoint(k);
            return tw;
        }

        /// <summary>
        /// randomness is ignored in this stub, unlike DOTween, which uses it to vary the direction
        /// from one shake to the next; here each offset points in a fully random direction.
        /// </summary>
        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var offsets = new List<Vector3>();
            var tw = Make(t, () => t.localScale, v => t.localScale = v, Vector3.zero, duration);
            tw.ease = Ease.Linear;
            tw.onStartup = () =>
            {
                int n = Math.Max(2, (int)(vibrato * duration));
                offsets.Add(Vector3.zero);
                for (int i = 1; i < n; i++)
                {
                    var d = new Vector3((float)shakeRandom.NextDouble() * 2f - 1f, (float)shakeRandom.NextDouble() * 2f - 1f, (float)shakeRandom.NextDouble() * 2f - 1f);
                    offsets.Add(d.normalized * (strength * (fadeOut ? 1f - (float)i / n : 1f)));
                }
                offsets.Add(Vector3.zero);
            };
            tw.custom = (s, e, k) =>
            {
                float x = Mathf.Clamp01(k) * (offsets.Count - 1);
                int i = Math.Min((int)x, offsets.Count - 2);
                return s + offsets[i] + (offsets[i + 1] - offsets[i]) * (x - i);
            };
            return tw;
        }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration)
            => Make(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => Make(g, () => g.alpha, v => g.alpha = v, endValue, duration);
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => Make(g, () => g.color.a, v => { Color c = g.color; c.a = v; g.color = c; }, endValue, duration);

        // Blendable: applies only the change since the last step, so several colour tweens on one graphic add up.
        public static Tweener DOBlendableColor(this Graphic g, Color endValue, float duration)
        {
            Color last = default(Color);
            var tw = Make(g, () => g.color, v => { g.color += v - last; last = v; }, endValue, duration);
            tw.onStartup = () => last = tw.start;
            return tw;
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
            => Make(r, () => r.color, v => r.color = v, endValue, duration);

        /// <summary>
        /// DOTween's DOKill returns the number of tweens it killed; this stub returns nothing.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
