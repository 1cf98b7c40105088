// Stand-in for UnityEngine.Time: simulated clocks that advance by a fixed frame length each frame, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        public static float frameLength = 1f / 30f;
        internal static double _time, _unscaledTime, _fixedTime;
        internal static float _deltaTime;
        internal static bool _inFixed;

        public static float time { get { return (float)(_inFixed ? _fixedTime : _time); } }
        public static float deltaTime { get { return _inFixed ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledTime { get { return (float)_unscaledTime; } }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is simulated time, the same as unscaledTime, whereas Unity reads a real clock that
        /// keeps running even when no frame is stepped.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)_unscaledTime; } }
        public static float fixedTime { get { return (float)_fixedTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = frameLength;
            _deltaTime = frameLength * timeScale;
            _unscaledTime += frameLength;
            _time += _deltaTime;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = _fixedTime = 0;
            _deltaTime = unscaledDeltaTime = 0f;
            _inFixed = false;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
