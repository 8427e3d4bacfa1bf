// Stand-in for DG.Tweening (DOTween, a tweening engine): DOTween (To, Sequence, Kill) and DOVirtual (DelayedCall, Float).
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static bool defaultAutoKill = true;
        internal static Ease defaultEaseType = Ease.OutQuad;
        internal static float timeScale = 1f;

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new TweenerCore<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped);

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * t));

        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.LerpUnclamped);

        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped);

        /// <summary>Tweens a virtual float from startValue to endValue, handing each value to setter.</summary>
        public static TweenerCore<float> To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return new TweenerCore<float>(() => value, x => { value = x; setter(x); }, endValue, duration, Mathf.LerpUnclamped);
        }

        /// <summary>Kills every running tween whose id or target is targetOrId; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in TweenManager.Active)
            {
                if (!t.active || !(Equals(t.id, targetOrId) || Equals(t.target, targetOrId) || ReferenceEquals(t, targetOrId))) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }

        /// <summary>Kills the tweens that have this target (the DOKill shortcuts).</summary>
        internal static int KillByTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in TweenManager.Active)
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                n++;
            }
            return n;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls callback after delay (each loop, when looped); by default it ignores Time.timeScale.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var s = DOTween.Sequence().AppendInterval(delay);
            s.onStepComplete = callback;
            s.ignoreTimeScale = ignoreTimeScale;
            return s;
        }

        /// <summary>Tweens a virtual float from "from" to "to", handing each value to onVirtualUpdate.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return new TweenerCore<float>(() => value, v => { value = v; onVirtualUpdate(v); }, to, duration, Mathf.LerpUnclamped)
                .WithStart(from);
        }
    }
}
