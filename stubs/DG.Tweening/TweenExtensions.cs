// Stand-in for DG.Tweening (DOTween, a tweening engine): the chained settings (SetEase, SetDelay, SetLoops, SetId, OnComplete...), the Sequence builders and the controls (Play, Kill, Complete, Rewind, IsActive...).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Applies a setting to a live tween (one that counts only before the start, to one not started yet) and returns it for chaining.</summary>
        private static T Set<T>(T t, Action<T> set, bool beforeStart = false) where T : Tween
        {
            if (t != null && t.active && !(beforeStart && t.started)) set(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, x => { x.easeType = ease; x.easeCurve = null; });
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween => Set(t, x => { x.easeType = Ease.INTERNAL_Custom; x.easeCurve = animCurve; });
        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, x => x.delay = delay, true);
        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween => Set(t, x => x.loops = loops == 0 ? 1 : loops, true);
        public static T SetId<T>(this T t, object objectId) where T : Tween => Set(t, x => x.id = objectId);
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onStart = action);
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onUpdate = action);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onComplete = action);

        public static Sequence Append(this Sequence s, Tween t) => s != null && s.active && !s.started ? s.Append(t) : s;
        public static Sequence Join(this Sequence s, Tween t) => s != null && s.active && !s.started ? s.Join(t) : s;
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s != null && s.active && !s.started ? s.Insert(atPosition, t) : s;
        public static Sequence AppendInterval(this Sequence s, float interval) => s != null && s.active && !s.started ? s.AppendInterval(interval) : s;
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s != null && s.active && !s.started ? s.AppendCallback(callback) : s;
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active) t.playing = true;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t != null && t.active && !t.complete) t.playing = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t != null) t.Rewind(includeDelay);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.Kill(complete);
        }

        public static void Complete(this Tween t) => Complete(t, false);

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t != null) t.DoComplete(withCallbacks);
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
        public static bool IsPlaying(this Tween t) => t != null && t.active && t.playing;
        public static bool IsComplete(this Tween t) => t != null && t.active && t.complete;

        /// <summary>The length of one loop, or of all loops (infinity when it loops forever); the delay not counted.</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active) return 0f;
            if (!includeLoops) return t.LoopDuration;
            return t.loops < 0 ? float.PositiveInfinity : t.LoopDuration * t.loops;
        }
    }
}
