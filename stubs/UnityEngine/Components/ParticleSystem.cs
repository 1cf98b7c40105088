// Stand-in for UnityEngine.ParticleSystem: play state and main-module values kept; no particles. A non-looping system emits for its duration of simulated time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _playing;
        private float _startTime;
        private MinMaxGradient _startColor = Color.white;

        public float duration = 5f;
        public bool loop = true;

        public MainModule main { get { return new MainModule(this); } }

        public bool isEmitting { get { return _playing && (loop || Time.time - _startTime < duration); } }
        /// <summary>
        /// isPlaying is the same as isEmitting here. In Unity it stays true after emission ends,
        /// while emitted particles are still alive.
        /// </summary>
        public bool isPlaying { get { return isEmitting; } }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop() { _playing = false; }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public MinMaxGradient startColor { get { return _system._startColor; } set { _system._startColor = value; } }
            public float duration { get { return _system.duration; } set { _system.duration = value; } }
            public bool loop { get { return _system.loop; } set { _system.loop = value; } }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
