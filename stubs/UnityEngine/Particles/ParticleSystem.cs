// Stand-in for UnityEngine.ParticleSystem: module settings held as values, play state advancing with game time.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private enum State
        {
            Stopped,
            Playing
        }

        [SerializeField] private float _duration = 5f;
        [SerializeField] private bool _loop = true;
        [SerializeField] private MinMaxCurve _startDelay = 0f;
        [SerializeField] private MinMaxCurve _startLifetime = 5f;
        [SerializeField] private MinMaxGradient _startColor = Color.white;
        [SerializeField] private ParticleSystemSimulationSpace _simulationSpace = ParticleSystemSimulationSpace.Local;
        [SerializeField] private bool _colorOverLifetimeEnabled;
        [SerializeField] private MinMaxGradient _colorOverLifetimeColor = Color.white;

        private State _state;
        private float _startTime;
        /// <summary>
        /// No particles are simulated; this is when the last one would die, worked out from the
        /// constant delay, duration and lifetime, and negative infinity means none is alive.
        /// </summary>
        private float _particlesDieAt = float.NegativeInfinity;

        public MainModule main => new MainModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        /// <summary>True from Play until Stop, or until the last particle of a non-looping run has died.</summary>
        public bool isPlaying => Refresh() == State.Playing;

        /// <summary>Stopped, and no particle left alive.</summary>
        public bool isStopped => Refresh() == State.Stopped && Time.time >= _particlesDieAt;

        public void Play(bool withChildren = true)
        {
            foreach (var ps in Targets(withChildren))
                ps.PlaySelf();
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Targets(withChildren))
                ps.StopSelf(stopBehavior);
        }

        private float StartDelay => _startDelay.Max;
        private float Lifetime => _startLifetime.Max;
        private float Elapsed => Time.time - _startTime;

        private ParticleSystem[] Targets(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        private void PlaySelf()
        {
            if (!gameObject || !gameObject.activeInHierarchy) return;
            switch (Refresh())
            {
                case State.Playing:
                    return;
                default:
                    _startTime = Time.time;
                    break;
            }

            _state = State.Playing;
        }

        private void StopSelf(ParticleSystemStopBehavior behavior)
        {
            var state = Refresh();
            if (state != State.Stopped)
            {
                // Particles already emitted live on for their lifetime unless cleared.
                var emitted = Elapsed >= StartDelay;
                var emittingUntil = _loop ? Time.time : Mathf.Min(Time.time, _startTime + StartDelay + _duration);
                _particlesDieAt = emitted ? emittingUntil + Lifetime : float.NegativeInfinity;
                _state = State.Stopped;
            }

            if (behavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                _particlesDieAt = float.NegativeInfinity;
        }

        private State Refresh()
        {
            if (_state == State.Stopped) return _state;
            if (!gameObject || !gameObject.activeInHierarchy ||
                (_state == State.Playing && !_loop && Elapsed >= StartDelay + _duration + Lifetime))
            {
                _state = State.Stopped;
                _particlesDieAt = float.NegativeInfinity;
            }

            return _state;
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) => _system = system;

            public MinMaxCurve startDelay
            {
                get => _system._startDelay;
                set => _system._startDelay = value;
            }

            public MinMaxGradient startColor
            {
                get => _system._startColor;
                set => _system._startColor = value;
            }

            public ParticleSystemSimulationSpace simulationSpace
            {
                get => _system._simulationSpace;
                set => _system._simulationSpace = value;
            }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ColorOverLifetimeModule(ParticleSystem system) => _system = system;

            public bool enabled
            {
                get => _system._colorOverLifetimeEnabled;
                set => _system._colorOverLifetimeEnabled = value;
            }

            public MinMaxGradient color
            {
                get => _system._colorOverLifetimeColor;
                set => _system._colorOverLifetimeColor = value;
            }
        }

        /// <summary>
        /// Unity's MinMaxCurve also has curve and two-value modes; this stub keeps one constant, so
        /// delay and lifetime never vary.
        /// </summary>
        public struct MinMaxCurve
        {
            [SerializeField] private float _constantMax;

            public MinMaxCurve(float constant)
            {
                _constantMax = constant;
            }

            internal float Max => _constantMax;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>
        /// Unity's MinMaxGradient also has gradient and random modes; this stub holds a single
        /// color.
        /// </summary>
        public struct MinMaxGradient
        {
            [SerializeField] private Color _colorMax;

            public MinMaxGradient(Color color)
            {
                _colorMax = color;
            }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
