// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine): keeps parameters (triggers, bools, ints, floats), the state each layer plays and its time, advanced by the frame loop; nothing is animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Time, m_Length, m_Speed;
        internal bool m_Loop;

        public int fullPathHash => Animator.StringToHash("Base Layer." + m_Name);
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public int nameHash => shortNameHash;
        public float normalizedTime => m_Length > 0 ? m_Time / m_Length : 0f;
        public float length => m_Length;
        public float speed => m_Speed;
        public float speedMultiplier => 1f;
        public bool loop => m_Loop;
        public int tagHash => 0;
        public bool IsName(string name) => name == m_Name || name == "Base Layer." + m_Name;
        /// <summary>
        /// Tags are not kept, so this is always false; Unity compares the state's tag.
        /// </summary>
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour
    {
        private static readonly List<Animator> _live = new List<Animator>();
        private static readonly Dictionary<int, string> _hashNames = new Dictionary<int, string>();

        private class LayerState { public string name; public float time; }
        private Dictionary<int, LayerState> _layers = new Dictionary<int, LayerState>();
        private Dictionary<int, object> _params = new Dictionary<int, object>();
        private HashSet<int> _triggers = new HashSet<int>();
        private Dictionary<string, AnimationClip> _blankClips = new Dictionary<string, AnimationClip>();

        static Animator() { FrameLoop.Updated += Tick; }
        public Animator() { lock (_live) _live.Add(this); }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool applyRootMotion { get; set; }
        public bool isInitialized => true;
        /// <summary>
        /// Always 1 here; Unity counts the layers of the controller.
        /// </summary>
        public int layerCount => 1;
        public bool hasBoundPlayables => runtimeAnimatorController != null;
        /// <summary>False after StopPlayback, true again after Play.</summary>
        public bool IsPlaybackStopped { get; private set; }

        /// <summary>Unity's name hash (CRC-32 of the UTF-8 name); the name is remembered so a state played by hash keeps its name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int hash = (int)~crc;
            lock (_hashNames) _hashNames[hash] = name;
            return hash;
        }
        private static string NameOf(int hash) { lock (_hashNames) return _hashNames.TryGetValue(hash, out var n) ? n : hash.ToString(); }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => _triggers.Add(id);
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => _triggers.Remove(id);
        /// <summary>Whether a trigger is set and not yet reset (the stand-in's state, for the player and tests).</summary>
        public bool IsTriggerSet(string name) => _triggers.Contains(StringToHash(name));

        public void SetBool(string name, bool value) => _params[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => _params[id] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => _params.TryGetValue(id, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => _params[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => _params[id] = value;
        /// <summary>
        /// Sets the value at once and ignores dampTime and deltaTime; Unity eases the parameter
        /// toward the value.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => _params.TryGetValue(id, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => _params[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => _params[id] = value;
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => _params.TryGetValue(id, out var v) && v is int i ? i : 0;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            StringToHash(stateName);
            var state = Layer(layer);
            if (state.name != stateName || !float.IsNegativeInfinity(normalizedTime))
                state.time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * ClipFor(stateName).length;
            state.name = stateName;
            IsPlaybackStopped = false;
        }
        public void Play(int stateNameHash) => Play(NameOf(stateNameHash));
        public void Play(int stateNameHash, int layer, float normalizedTime = float.NegativeInfinity) => Play(NameOf(stateNameHash), layer, normalizedTime);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) { Play(stateName, layer, 0f); Layer(layer).time = fixedTime; }
        /// <summary>
        /// Switches at once and ignores the transition duration; Unity blends into the new state
        /// over that duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => PlayInFixedTime(stateName, layer, fixedTimeOffset);

        public void StopPlayback() => IsPlaybackStopped = true;
        public void StartPlayback() => IsPlaybackStopped = false;

        /// <summary>Back to the start: no state played, parameters at their defaults.</summary>
        public void Rebind()
        {
            _layers.Clear();
            _params.Clear();
            _triggers.Clear();
        }

        /// <summary>Moves the current states on by deltaTime (scaled by speed).</summary>
        public void Update(float deltaTime)
        {
            foreach (var l in _layers.Values) if (l.name != null) l.time += deltaTime * speed;
        }

        public bool HasState(int layerIndex, int stateID) => ClipFor(NameOf(stateID), false) != null;
        /// <summary>
        /// Always false here, since no transition ever runs; Unity reports true while a transition
        /// is in progress.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : null;
        public float GetLayerWeight(int layerIndex) => 1f;
        /// <summary>
        /// The weight is ignored and GetLayerWeight always answers 1; Unity stores the weight of
        /// layers above the base.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var name = CurrentName(layerIndex);
            if (name == null) return new AnimatorStateInfo { m_Name = "", m_Speed = speed };
            var clip = ClipFor(name);
            return new AnimatorStateInfo { m_Name = name, m_Time = Layer(layerIndex).time, m_Length = clip.length, m_Speed = speed, m_Loop = clip.isLooping };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = "" };

        /// <summary>One clip for the state playing (named after it, or the controller's clip of that name); none before anything plays and the controller has no clips.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var name = CurrentName(layerIndex);
            return name == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = ClipFor(name), m_Weight = 1f } };
        }
        public int GetCurrentAnimatorClipInfoCount(int layerIndex) => GetCurrentAnimatorClipInfo(layerIndex).Length;

        private string CurrentName(int layerIndex)
        {
            var name = Layer(layerIndex).name;
            if (name == null && runtimeAnimatorController != null && runtimeAnimatorController.animationClips.Length > 0)
                name = Layer(layerIndex).name = runtimeAnimatorController.animationClips[0].name;
            return name;
        }

        private LayerState Layer(int layer)
        {
            if (layer < 0) layer = 0;
            if (!_layers.TryGetValue(layer, out var s)) _layers[layer] = s = new LayerState();
            return s;
        }

        private AnimationClip ClipFor(string stateName, bool makeBlank = true)
        {
            var clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == stateName);
            if (clip != null || !makeBlank) return clip;
            if (!_blankClips.TryGetValue(stateName, out clip)) _blankClips[stateName] = clip = new AnimationClip { name = stateName };
            return clip;
        }

        internal override Component CloneComponent()
        {
            var a = (Animator)base.CloneComponent();
            a._layers = _layers.ToDictionary(p => p.Key, p => new LayerState { name = p.Value.name, time = p.Value.time });
            a._params = new Dictionary<int, object>(_params);
            a._triggers = new HashSet<int>(_triggers);
            a._blankClips = new Dictionary<string, AnimationClip>();
            lock (_live) _live.Add(a);
            return a;
        }

        private static void Tick()
        {
            List<Animator> live;
            lock (_live) { _live.RemoveAll(a => a.destroyed); live = _live.ToList(); }
            foreach (var a in live)
                if (a.enabled && a.gameObject != null && a.gameObject.activeInHierarchy && !a.gameObject.suspendMessages)
                    a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }
}
