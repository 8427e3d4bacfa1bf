// Stand-in for DG.Tweening (DOTween, a tweening engine): the Transform and RectTransform shortcuts the game calls (DOMove, DOScale, DORotate, DOPunchScale, DOShakeScale, DOJump, DOPath, DOAnchorPos...) and DOKill.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static TweenerCore<T> Targeted<T>(TweenerCore<T> t, object target) { t.target = target; return t; }

        private static TweenerCore<Vector3> V3(DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, object target) =>
            Targeted(new TweenerCore<Vector3>(get, set, end, duration, Vector3.LerpUnclamped), target);

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            V3(() => target.position, v => target.position = Snap(v, snapping), endValue, duration, target);

        public static TweenerCore<Vector3> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return V3(() => target.position, v => target.position = Snap(new Vector3(target.position.x, v.y, target.position.z), snapping),
                new Vector3(0f, endValue, 0f), duration, target);
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            V3(() => target.localScale, v => target.localScale = v, endValue, duration, target);

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3> DOScaleX(this Transform target, float endValue, float duration) =>
            V3(() => target.localScale, v => target.localScale = new Vector3(v.x, target.localScale.y, target.localScale.z),
                new Vector3(endValue, 0f, 0f), duration, target);

        public static TweenerCore<Vector3> DOScaleY(this Transform target, float endValue, float duration) =>
            V3(() => target.localScale, v => target.localScale = new Vector3(target.localScale.x, v.y, target.localScale.z),
                new Vector3(0f, endValue, 0f), duration, target);

        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotation(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);

        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotation(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);

        /// <summary>Fast turns by the shortest way to the end rotation; the other modes turn through the euler angles (beyond 360, or added to the start).</summary>
        private static TweenerCore<Vector3> Rotation(Transform target, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion startQ = Quaternion.identity;
            var t = V3(() => { startQ = get(); return startQ.eulerAngles; }, _ => { }, endValue, duration, target);
            t.custom = (startEuler, p) =>
            {
                Quaternion q;
                switch (mode)
                {
                    case RotateMode.Fast: q = Quaternion.SlerpUnclamped(startQ, Quaternion.Euler(endValue), p); break;
                    case RotateMode.FastBeyond360: q = Quaternion.Euler(Vector3.LerpUnclamped(startEuler, endValue, p)); break;
                    // WorldAxisAdd is turned about local axes here, the same as LocalAxisAdd,
                    // whereas DOTween adds it about world axes.
                    default: q = startQ * Quaternion.Euler(endValue * p); break;
                }
                set(q);
                return startEuler;
            };
            return t;
        }

        /// <summary>Punches the scale towards punch and back, swinging vibrato times and settling on the start scale.</summary>
        public static TweenerCore<Vector3> DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = V3(() => target.localScale, v => target.localScale = v, target.localScale + punch, duration, target);
            t.easeType = Ease.Linear;
            t.custom = (start, p) =>
            {
                if (p >= 1f) return start;
                float swing = (float)Math.Sin(p * Math.PI * (vibrato + 1)) * (1f - p);
                if (swing < 0f) swing *= Mathf.Clamp01(elasticity);
                return start + punch * swing;
            };
            return t;
        }

        /// <summary>Shakes the scale by random offsets up to strength, fading out and ending on the start scale.</summary>
        public static TweenerCore<Vector3> DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            // The randomness argument is ignored here; in DOTween it caps how far each new shake's
            // direction may swing from the previous one.
            var t = V3(() => target.localScale, v => target.localScale = v, target.localScale, duration, target);
            t.easeType = Ease.Linear;
            int step = -1;
            Vector3 offset = Vector3.zero;
            t.custom = (start, p) =>
            {
                if (p >= 1f) return start;
                int s = (int)(p * Math.Max(1, vibrato));
                if (s != step) { step = s; offset = UnityEngine.Random.insideUnitSphere * strength; }
                return start + offset * (fadeOut ? 1f - p : 1f);
            };
            return t;
        }

        /// <summary>Moves to endValue in numJumps hops of jumpPower height; a Sequence, like the original.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            numJumps = Math.Max(1, numJumps);
            var move = V3(() => target.position, v => target.position = Snap(v, snapping), endValue, duration, target);
            move.easeType = Ease.Linear;
            move.custom = (start, p) =>
            {
                var flat = Vector3.LerpUnclamped(start, endValue, p);
                float hop = p * numJumps - (float)Math.Floor(p * numJumps);
                if (p >= 1f) hop = 0f;
                flat.y += jumpPower * 4f * hop * (1f - hop);
                return flat;
            };
            var s = DOTween.Sequence().Append(move);
            s.target = target;
            return s;
        }

        /// <summary>Moves through the waypoints from the current position, at even speed; CatmullRom curves through them.</summary>
        public static TweenerCore<Vector3> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var t = V3(() => target.position, v => target.position = v, path.Length > 0 ? path[path.Length - 1] : target.position, duration, target);
            Path built = null;
            t.custom = (start, p) =>
            {
                if (built == null) built = new Path(start, path, pathType, Math.Max(1, resolution));
                return built.At(p);
            };
            return t;
        }

        public static TweenerCore<Vector3> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            V3(() => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration, target);

        public static TweenerCore<Vector3> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false) =>
            V3(() => target.anchoredPosition3D, v => target.anchoredPosition3D = Snap(v, snapping), endValue, duration, target);

        public static TweenerCore<Vector3> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            V3(() => target.sizeDelta, v => target.sizeDelta = Snap(v, snapping), endValue, duration, target);

        /// <summary>Kills the tweens that have this component as target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.KillByTarget(target, complete);

        private static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;

        /// <summary>A polyline sampled from the waypoints, measured so that progress maps to distance travelled.</summary>
        private sealed class Path
        {
            private readonly List<Vector3> _points = new List<Vector3>();
            private readonly List<float> _lengths = new List<float>();

            public Path(Vector3 start, Vector3[] waypoints, PathType type, int resolution)
            {
                var wps = new List<Vector3> { start };
                wps.AddRange(waypoints);
                if (type == PathType.CatmullRom && wps.Count > 2)
                {
                    for (int i = 0; i < wps.Count - 1; i++)
                    {
                        var p0 = wps[Math.Max(0, i - 1)];
                        var p1 = wps[i];
                        var p2 = wps[i + 1];
                        var p3 = wps[Math.Min(wps.Count - 1, i + 2)];
                        for (int k = 0; k < resolution; k++) _points.Add(CatmullRom(p0, p1, p2, p3, (float)k / resolution));
                    }
                    _points.Add(wps[wps.Count - 1]);
                }
                else _points.AddRange(wps);
                float total = 0f;
                _lengths.Add(0f);
                for (int i = 1; i < _points.Count; i++) { total += Vector3.Distance(_points[i - 1], _points[i]); _lengths.Add(total); }
            }

            public Vector3 At(float p)
            {
                if (_points.Count == 1) return _points[0];
                float total = _lengths[_lengths.Count - 1];
                if (total <= 0f) return _points[_points.Count - 1];
                float d = Mathf.Clamp(p, 0f, 1f) * total;
                int i = 1;
                while (i < _lengths.Count - 1 && _lengths[i] < d) i++;
                float seg = _lengths[i] - _lengths[i - 1];
                return Vector3.LerpUnclamped(_points[i - 1], _points[i], seg > 0f ? (d - _lengths[i - 1]) / seg : 1f);
            }

            private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
            {
                float t2 = t * t, t3 = t2 * t;
                return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
            }
        }
    }
}
