// DOTween stand-in (not the DOTween library): the tween calls the game's scripts make. A tween
// moves a transform's localPosition from where it is to the end value over its duration on the
// engine's frames, shaped by its ease, snapping to whole numbers if asked, and calls its
// onComplete at the end. A tween whose object is destroyed stops without completing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four eases exist in this stub; DOTween's Ease enum offers many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, InBack, InOutElastic }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public static class DOTween
    {
        /// <summary>
        /// Init does nothing in this stub and ignores all three arguments; in DOTween it sets up
        /// the tween engine with them.
        /// </summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly) { }
    }

    public class Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal bool moveX, moveY, moveZ, snapping;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;

        public TweenCallback onComplete;

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal static float Shape(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return 2.70158f * t * t * t - 1.70158f * t * t;
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return t;
                    double c = 2 * Math.PI / 4.5;
                    return (float)(t < 0.5
                        ? -(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c)) / 2
                        : Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c) / 2 + 1);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class TransformTweens
    {
        private static Tweener Move(Transform target, Vector3 to, float duration, bool snapping, bool x, bool y, bool z)
        {
            Tweener t = new Tweener { target = target, from = target.localPosition, to = to, duration = duration, snapping = snapping, moveX = x, moveY = y, moveZ = z };
            Core.TweenRunner.Add(t);
            return t;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, endValue, duration, snapping, true, true, true);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, new Vector3(endValue, 0, 0), duration, snapping, true, false, false);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, new Vector3(0, endValue, 0), duration, snapping, false, true, false);
        }
    }
}

namespace DG.Tweening.Core
{
    public static class TweenRunner
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener t) { tweens.Add(t); }
        public static void Clear() { tweens.Clear(); }

        public static void Step(float dt)
        {
            foreach (Tweener t in tweens.ToArray())
            {
                if (!t.target) { tweens.Remove(t); continue; }
                t.elapsed += dt;
                float p = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                float k = Tweener.Shape(t.ease, p);
                Vector3 now = t.target.localPosition;
                if (t.moveX) now.x = Lerp(t.from.x, t.to.x, k, t.snapping);
                if (t.moveY) now.y = Lerp(t.from.y, t.to.y, k, t.snapping);
                if (t.moveZ) now.z = Lerp(t.from.z, t.to.z, k, t.snapping);
                t.target.localPosition = now;
                if (p < 1) continue;
                tweens.Remove(t);
                if (t.onComplete == null) continue;
                try { t.onComplete(); }
                catch (Exception e) { UnityEngine.StandIn.Runtime.Report(e); }
            }
        }

        private static float Lerp(float a, float b, float k, bool snap)
        {
            float v = a + (b - a) * k;
            return snap ? (float)Math.Round(v) : v;
        }
    }
}
