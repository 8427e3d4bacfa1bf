// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (Unity engine): keeps whether it plays, its time and its main settings (the MainModule struct writes through to the system, as in Unity); no particles are made.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode { get; set; }
        public float constant { get => constantMax; set { constantMin = value; constantMax = value; } }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public MinMaxCurve(float constant) : this() { mode = ParticleSystemCurveMode.Constant; this.constant = constant; }
        public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }
        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }

    public struct MinMaxGradient
    {
        public ParticleSystemGradientMode mode { get; set; }
        public Color color { get => colorMax; set { colorMin = value; colorMax = value; } }
        public Color colorMin { get; set; }
        public Color colorMax { get; set; }
        public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; this.color = color; }
        public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }

    public sealed class ParticleSystem : Component
    {
        private float _duration = 5f;
        private bool _loop = true;
        private MinMaxGradient _startColor = Color.white;
        private MinMaxCurve _startSize = 1f, _startLifetime = 5f, _startSpeed = 5f;
        private bool _playOnAwake = true;
        private float _simulationSpeed = 1f;
        private int _maxParticles = 1000;

        private float _time;
        private float _startedAt = -1f;
        private bool _paused, _emitting;

        /// <summary>The system's main settings; a copy of the struct still changes the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float duration { get => _ps._duration; set => _ps._duration = value; }
            public bool loop { get => _ps._loop; set => _ps._loop = value; }
            public MinMaxGradient startColor { get => _ps._startColor; set => _ps._startColor = value; }
            public MinMaxCurve startSize { get => _ps._startSize; set => _ps._startSize = value; }
            public MinMaxCurve startLifetime { get => _ps._startLifetime; set => _ps._startLifetime = value; }
            public MinMaxCurve startSpeed { get => _ps._startSpeed; set => _ps._startSpeed = value; }
            public bool playOnAwake { get => _ps._playOnAwake; set => _ps._playOnAwake = value; }
            public float simulationSpeed { get => _ps._simulationSpeed; set => _ps._simulationSpeed = value; }
            public int maxParticles { get => _ps._maxParticles; set => _ps._maxParticles = value; }
        }

        public MainModule main => new MainModule(this);

        /// <summary>Seconds into the current cycle.</summary>
        public float time
        {
            get
            {
                float t = Elapsed;
                return _loop && _duration > 0f ? t % _duration : Mathf.Min(t, _duration);
            }
            set { _time = value; if (_startedAt >= 0f && !_paused) _startedAt = Time.time; }
        }
        private float Elapsed => _startedAt < 0f || _paused ? _time : _time + (Time.time - _startedAt) * _simulationSpeed;

        /// <summary>Playing until stopped; a one-shot system ends once its duration and its last particles' lifetime have passed.</summary>
        public bool isPlaying => _startedAt >= 0f && !_paused && (_loop || Elapsed < _duration + _startLifetime.constantMax);
        public bool isEmitting => isPlaying && _emitting && (_loop || Elapsed < _duration);
        public bool isPaused => _paused;
        public bool isStopped => !isPlaying && !_paused;
        /// <summary>
        /// Reports 1 while playing and 0 otherwise; Unity counts the live particles.
        /// </summary>
        public int particleCount => isPlaying ? 1 : 0;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            if (_paused) { _paused = false; _startedAt = Time.time; }
            else if (!isPlaying) { _time = 0f; _startedAt = Time.time; }
            _emitting = true;
            if (withChildren) foreach (var c in Children()) c.Play(false);
        }
        public void Stop() => Stop(true);
        /// <summary>
        /// Ends at once whatever stopBehavior says; in Unity, StopEmitting lets live particles
        /// finish their lifetime, so IsAlive stays true until they die.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            _startedAt = -1f; _time = 0f; _paused = false; _emitting = false;
            if (withChildren) foreach (var c in Children()) c.Stop(false, stopBehavior);
        }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            if (isPlaying) { _time = Elapsed; _paused = true; }
            if (withChildren) foreach (var c in Children()) c.Pause(false);
        }
        public void Clear(bool withChildren = true) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            _time = restart ? t : Elapsed + t;
            _startedAt = Time.time; _paused = true;
        }
        /// <summary>
        /// Makes no particles and leaves particleCount as it was; Unity emits count particles at
        /// once.
        /// </summary>
        public void Emit(int count) { }
        public bool IsAlive(bool withChildren = true) => isPlaying;

        private System.Collections.Generic.IEnumerable<ParticleSystem> Children()
        {
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) yield return ps;
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
