// Stand-in for DG.Tweening (DOTween, a tweening engine): Tween, Tweener and Sequence, advanced on the frame loop: delay, ease, loops, callbacks, kill and complete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;

        internal Ease easeType = Ease.Unset;
        internal AnimationCurve easeCurve;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool ignoreTimeScale;

        internal TweenCallback onStart, onUpdate, onComplete, onKill, onStepComplete;

        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool complete;
        internal Sequence parent;
        /// <summary>Time since the tween began, its delay included.</summary>
        internal float time;
        internal int completedLoops;
        internal bool suppressCallbacks;

        internal Tween() { TweenManager.Add(this); }

        /// <summary>One loop's length.</summary>
        internal abstract float LoopDuration { get; }

        /// <summary>Delay plus every loop, or infinity with infinite loops.</summary>
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + LoopDuration * loops;

        /// <summary>Sets the value for a position inside one loop.</summary>
        internal abstract void ApplyAt(float position, int loopIndex);

        /// <summary>Reads start values the first time the tween runs.</summary>
        internal virtual void Startup() { }

        /// <summary>Puts the values back at their start (rewind).</summary>
        internal virtual void ResetToStart() { if (started) ApplyAt(0f, 0); }

        internal float Eased(float position, float duration, Ease defaultEase)
        {
            if (duration <= 0f) return 1f;
            var e = easeType == Ease.Unset ? defaultEase : easeType;
            return EaseManager.Evaluate(e, easeCurve, position / duration);
        }

        internal void Fire(TweenCallback cb)
        {
            if (cb == null || suppressCallbacks) return;
            try { cb(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Moves the tween to time t (delay included) and applies its value, firing the callbacks that crossing there calls for.</summary>
        internal void GoTo(float t)
        {
            if (!active) return;
            time = t;
            if (t < delay && !started) return;
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
                if (!active) return;
            }
            float d = LoopDuration;
            float p = Math.Max(0f, t - delay);
            int newLoops;
            float pos;
            bool done = false;
            if (loops < 0)
            {
                newLoops = d > 0f ? (int)(p / d) : 0;
                pos = d > 0f ? p - newLoops * d : 0f;
            }
            else if (p >= d * loops)
            {
                newLoops = loops;
                pos = d;
                done = true;
            }
            else
            {
                newLoops = d > 0f ? (int)(p / d) : 0;
                pos = p - newLoops * d;
            }
            // Crossing into a new loop first finishes the one left behind, so its end values and callbacks are not skipped.
            if (!done && newLoops > completedLoops && d > 0f)
            {
                ApplyAt(d, newLoops - 1);
                if (!active) return;
            }
            ApplyAt(pos, done ? loops - 1 : newLoops);
            if (!active) return;
            if (newLoops < completedLoops) completedLoops = newLoops;
            while (completedLoops < newLoops)
            {
                completedLoops++;
                Fire(onStepComplete);
                if (!active) return;
            }
            Fire(onUpdate);
            if (!active) return;
            if (!done) { complete = false; return; }
            if (complete) return;
            complete = true;
            if (parent == null) playing = false;
            Fire(onComplete);
            if (parent == null && autoKill && active) Kill(false);
        }

        /// <summary>Advances a free-standing tween by one frame's time.</summary>
        internal void Advance(float dt)
        {
            if (!active || !playing || parent != null) return;
            GoTo(time + dt * timeScale);
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) DoComplete(true);
            if (!active) return;
            active = false;
            playing = false;
            TweenManager.Remove(this);
            Fire(onKill);
            OnKilled();
        }

        internal virtual void OnKilled() { }

        /// <summary>Jumps to the end; withCallbacks says whether a sequence's inner callbacks fire on the way (its own OnComplete always does).</summary>
        internal void DoComplete(bool withCallbacks)
        {
            if (!active || loops < 0) return;
            var seq = this as Sequence;
            if (seq != null) seq.innerSilent = !withCallbacks;
            try { GoTo(FullDuration); }
            finally { if (seq != null) seq.innerSilent = false; }
        }

        internal void Rewind(bool includeDelay)
        {
            if (!active) return;
            playing = false;
            ResetToStart();
            time = includeDelay ? 0f : delay;
            completedLoops = 0;
            complete = false;
        }

        /// <summary>Whether the tween's target (a Unity object) was destroyed.</summary>
        internal bool TargetDestroyed => target is UnityEngine.Object o && !o;
    }

    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float LoopDuration => duration;
    }

    /// <summary>A tweener of one value of type T, read by a getter and written by a setter.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        internal T startValue, endValue;
        private bool _fixedStart;
        /// <summary>Computes the value from the start value and eased progress in place of a plain lerp (punch, shake, jump, path).</summary>
        internal Func<T, float, T> custom;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            _lerp = lerp;
        }

        internal TweenerCore<T> WithStart(T start) { startValue = start; _fixedStart = true; return this; }

        internal override void Startup()
        {
            if (!_fixedStart) startValue = _getter();
        }

        internal override void ApplyAt(float position, int loopIndex)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float eased = Eased(backwards ? duration - position : position, duration, DOTween.defaultEaseType);
            T value = custom != null ? custom(startValue, eased) : _lerp(startValue, endValue, eased);
            if (!TargetDestroyed) _setter(value);
        }
    }

    public sealed class Sequence : Tween
    {
        private struct Item { public float at; public Tween tween; public TweenCallback callback; }

        private readonly List<Item> _items = new List<Item>();
        private float _duration;
        private float _lastAppendAt;
        private float _lastPos = -1f;
        internal bool innerSilent;

        internal Sequence() { }

        internal override float LoopDuration => _duration;

        internal Sequence Insert(float at, Tween t)
        {
            // A killed or already nested tween is skipped without a word here, whereas DOTween
            // also skips it but can log a warning.
            if (t == null || !t.active || t.parent != null) return this;
            TweenManager.Remove(t);
            t.parent = this;
            t.playing = false;
            _items.Add(new Item { at = at, tween = t });
            _lastAppendAt = at;
            if (t.loops >= 0) _duration = Math.Max(_duration, at + t.FullDuration);
            return this;
        }

        internal Sequence Append(Tween t) => Insert(_duration, t);
        internal Sequence Join(Tween t) => Insert(_lastAppendAt, t);

        internal Sequence Prepend(Tween t)
        {
            if (t == null || !t.active || t.parent != null) return this;
            float shift = t.FullDuration;
            for (int i = 0; i < _items.Count; i++) { var it = _items[i]; it.at += shift; _items[i] = it; }
            _duration += shift;
            Insert(0f, t);
            return this;
        }

        internal Sequence InsertCallback(float at, TweenCallback cb)
        {
            _items.Add(new Item { at = at, callback = cb });
            _duration = Math.Max(_duration, at);
            return this;
        }

        internal Sequence AppendInterval(float interval) { _duration += interval; return this; }
        internal Sequence AppendCallback(TweenCallback cb) => InsertCallback(_duration, cb);

        internal override void ApplyAt(float position, int loopIndex)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            float pos = _duration > 0f ? Eased(position, _duration, Ease.Linear) * _duration : position;
            if (backwards) pos = _duration - pos;
            // A new loop starts over: the nested tweens go back to their beginnings.
            if (pos < _lastPos && !backwards) ResetToStart();
            foreach (var item in _items.ToArray())
            {
                if (!active) return;
                if (item.callback != null)
                {
                    if ((item.at > _lastPos && item.at <= pos || item.at == 0f && _lastPos < 0f && pos >= 0f) && !innerSilent) Fire(item.callback);
                    continue;
                }
                var t = item.tween;
                float local = pos - item.at;
                if (local < 0f && !t.started) continue;
                if (t.complete && local >= t.FullDuration) continue;
                if (t.TargetDestroyed) continue;
                t.suppressCallbacks = suppressCallbacks || innerSilent;
                try { t.GoTo(Math.Max(0f, Math.Min(local, t.FullDuration))); }
                catch (Exception e) { Debug.LogException(e); }
                finally { t.suppressCallbacks = false; }
            }
            _lastPos = pos;
        }

        internal override void ResetToStart()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var t = _items[i].tween;
                if (t != null && t.started) { t.ResetToStart(); t.time = 0f; t.complete = false; t.completedLoops = 0; }
            }
            _lastPos = -1f;
        }

        internal override void OnKilled()
        {
            foreach (var item in _items)
                if (item.tween != null) { item.tween.active = false; item.tween.playing = false; }
        }
    }
}
