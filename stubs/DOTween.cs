// Stand-in for DOTween (DG.Tweening): a tween sets its end value at once; a yoyo of an even number
// of loops ends back at the start value.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Yoyo }
    public enum RotateMode { Fast }
    public enum Ease { InOutQuad }

    public class Tween
    {
        readonly Action toStart;
        internal Tween(Action toStart) { this.toStart = toStart; }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            if (loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0) toStart();
            return this;
        }

        /// <summary>
        /// Ease and duration change nothing here, unlike DOTween, where they shape the motion.
        /// </summary>
        public Tween SetEase(Ease ease) => this;
        public void PlayForward() { }
    }

    public class Sequence : Tween
    {
        internal Sequence() : base(() => { }) { }
        /// <summary>
        /// The tween has already jumped to its end value; unlike DOTween, the sequence neither
        /// delays it nor plays it after the one before.
        /// </summary>
        public Sequence Append(Tween t) => this;
    }

    public static class DOTween
    {
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
        public static Sequence Sequence() => new Sequence();
    }

    public static class ShortcutExtensions
    {
        static Tween To<T>(T start, T end, Action<T> set)
        {
            set(end);
            return new Tween(() => set(start));
        }

        static Color Faded(Color c, float alpha) => new Color(c.r, c.g, c.b, alpha);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            To(target.localScale, Vector3.one * endValue, v => target.localScale = v);
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            To(target.rotation, Quaternion.Euler(endValue.x, endValue.y, endValue.z), v => target.rotation = v);
        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration) =>
            To(target.color, Faded(target.color, endValue), v => target.color = v);
        public static Tween DOFade(this Graphic target, float endValue, float duration) =>
            To(target.color, Faded(target.color, endValue), v => target.color = v);
        public static Tween DOColor(this Graphic target, Color endValue, float duration) =>
            To(target.color, endValue, v => target.color = v);
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
}
