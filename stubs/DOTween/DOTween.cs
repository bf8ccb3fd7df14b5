// Stand-in for DOTween (DG.Tweening), the asset-store tween library: not DOTween. Tweens move,
// rotate and scale their Transform over their duration with their ease, stop while timeScale is 0
// unless SetUpdate(true), and call OnComplete at the end; DOKill stops them. The engine stand-in
// ticks them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only four eases exist in this stub; DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease { Linear, InExpo, InOutCirc, OutCirc }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Tween() { Engine.LateTick += TickAll; }

        internal Transform target;
        internal Action<float> apply;
        internal float duration, elapsed;
        /// <summary>
        /// New tweens default to Linear in this stub, unlike DOTween, whose default ease is
        /// OutQuad.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal bool unscaled;
        internal TweenCallback onComplete;

        internal Tween(Transform target, float duration, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.apply = apply;
            running.Add(this);
        }

        internal static int Kill(Transform target) => running.RemoveAll(t => t.target == target);

        static void TickAll()
        {
            foreach (var t in running.ToArray()) t.Tick();
        }

        void Tick()
        {
            if (!target) { running.Remove(this); return; }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float x = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(Eased(x));
            if (x < 1) return;
            running.Remove(this);
            onComplete?.Invoke();
        }

        float Eased(float x)
        {
            switch (ease)
            {
                case Ease.InExpo: return x == 0 ? 0 : (float)Math.Pow(2, 10 * x - 10);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - Math.Pow(x - 1, 2));
                case Ease.InOutCirc:
                    return x < 0.5f ? (float)(1 - Math.Sqrt(1 - Math.Pow(2 * x, 2))) / 2 : (float)(Math.Sqrt(1 - Math.Pow(-2 * x + 2, 2)) + 1) / 2;
                default: return x;
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play when made; Play only hands the tween back.</summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.position;
            return new Tweener(t, duration, x => t.position = Vector3.LerpUnclamped(from, to, x));
        }

        public static Tweener DORotate(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.eulerAngles;
            for (int i = 0; i < 3; i++)
            {
                float f = i == 0 ? from.x : i == 1 ? from.y : from.z, e = i == 0 ? to.x : i == 1 ? to.y : to.z;
                while (f - e > 180) f -= 360;
                while (e - f > 180) f += 360;
                if (i == 0) from.x = f; else if (i == 1) from.y = f; else from.z = f;
            }
            return new Tweener(t, duration, x => t.eulerAngles = Vector3.LerpUnclamped(from, to, x));
        }

        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.localScale;
            return new Tweener(t, duration, x => t.localScale = Vector3.LerpUnclamped(from, to, x));
        }

        public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(Vector3.one * to, duration);

        /// <summary>Stops the target's tweens where they are, without OnComplete.</summary>
        public static int DOKill(this Transform t) => Tween.Kill(t);

        public static Tweener DOLocalMoveY(this Transform t, float to, float duration)
        {
            float from = t.localPosition.y;
            return new Tweener(t, duration, x => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * x, t.localPosition.z));
        }
    }
}
