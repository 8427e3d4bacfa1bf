// Stand-in for Spine (Spine runtime): animation state per track: which animation plays, what is queued after it, and the Start/Complete/End events; no skeleton data is loaded, so an animation lasts 0 s unless told otherwise.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; set; }

        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public override string ToString() => Name;
    }

    public class TrackEntry
    {
        /// <summary>The animation, under the field name some callers read.</summary>
        public Animation animation;
        public Animation Animation => animation;
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        internal TrackEntry next;
        internal int completedLoops;

        public event TrackEntryDelegate Start, Complete, End;

        internal void OnStart() => Start?.Invoke(this);
        internal void OnComplete() => Complete?.Invoke(this);
        internal void OnEnd() => End?.Invoke(this);
        public override string ToString() => animation?.Name ?? "<none>";
    }

    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
    }

    /// <summary>The skeleton's pose; the stand-in keeps only the skin.</summary>
    public class Skeleton
    {
        public Skin Skin { get; private set; }
        public void SetSkin(string skinName) => Skin = new Skin(skinName);
        public void SetSlotsToSetupPose() { }
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Start, Complete, End;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < _tracks.Count ? _tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { animation = new Animation(animationName, 0f), Loop = loop, TrackIndex = trackIndex };
            Replace(trackIndex, entry);
            return entry;
        }

        /// <summary>Queues the animation after the track's last one; on an empty track it starts at once.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { animation = new Animation(animationName, 0f), Loop = loop, Delay = delay, TrackIndex = trackIndex };
            var last = GetCurrent(trackIndex);
            if (last == null) { Replace(trackIndex, entry); return entry; }
            while (last.next != null) last = last.next;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex) => Replace(trackIndex, null);

        /// <summary>Poses the skeleton; nothing is drawn here, so there is nothing to pose.</summary>
        public bool Apply(Skeleton skeleton) => GetCurrent(0) != null;

        /// <summary>Advances every track: a finished loop fires Complete; a finished non-looping entry hands over to the one queued after it.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                var entry = _tracks[i];
                if (entry == null) continue;
                entry.TrackTime += delta;
                float duration = entry.animation.Duration;
                int loops = duration > 0f ? (int)(entry.TrackTime / duration) : 1;
                if (!entry.Loop) loops = System.Math.Min(loops, 1);
                while (entry.completedLoops < loops)
                {
                    entry.completedLoops++;
                    entry.OnComplete();
                    Complete?.Invoke(entry);
                    if (_tracks[i] != entry) break;
                }
                if (_tracks[i] != entry) continue;
                var next = entry.next;
                if (next != null && entry.completedLoops > 0 && entry.TrackTime >= next.Delay + (entry.Loop ? 0f : duration))
                {
                    entry.next = null;
                    Replace(i, next);
                }
            }
        }

        private void Replace(int trackIndex, TrackEntry entry)
        {
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            var old = _tracks[trackIndex];
            _tracks[trackIndex] = entry;
            if (old != null)
            {
                old.OnEnd();
                End?.Invoke(old);
            }
            if (entry != null)
            {
                entry.OnStart();
                Start?.Invoke(entry);
            }
        }
    }
}
