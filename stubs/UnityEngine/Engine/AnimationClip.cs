// Stand-in for UnityEngine.Motion, AnimationClip, AnimationEvent, RuntimeAnimatorController and AnimatorClipInfo (Unity engine): clip facts (name, length, frame rate, events) kept as data; nothing is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object
    {
        public virtual float averageDuration => 1f;
        public bool isLooping { get; set; }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Motion
    {
        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

        /// <summary>A blank clip lasts one second, as an empty state does in Unity.</summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public override float averageDuration => length;
        public AnimationEvent[] events { get => _events.ToArray(); set { _events.Clear(); if (value != null) _events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) => _events.Add(evt);
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;
        public AnimationClip clip => m_Clip;
        public float weight => m_Weight;
    }
}
