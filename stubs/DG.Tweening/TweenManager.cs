// Stand-in for DG.Tweening (DOTween, a tweening engine): the runner that advances every free-standing tween once a frame on UnityEngine.FrameLoop.Updated.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static bool _hooked;

        internal static IEnumerable<Tween> Active => _tweens.ToArray();

        internal static void Add(Tween t)
        {
            if (!_hooked) { _hooked = true; FrameLoop.Updated += Update; }
            _tweens.Add(t);
        }

        internal static void Remove(Tween t) => _tweens.Remove(t);

        private static void Update()
        {
            foreach (var t in _tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                try
                {
                    // A tween whose target was destroyed stops, as nothing is left to animate.
                    if (t.TargetDestroyed) { t.Kill(false); continue; }
                    if (!t.playing) continue;
                    t.Advance((t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * DOTween.timeScale);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
