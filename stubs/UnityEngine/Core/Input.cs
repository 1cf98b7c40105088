// Stand-in for UnityEngine.Input: mouse and touch state, set by the Host one frame at a time, with
// the collider that lies under the finger (Physics stands in for the ray cast with it).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Queue<Touch> _queued = new Queue<Touch>();
        private static Touch? _touch;
        private static Vector3 _mousePosition;

        public static Vector3 mousePosition { get { return _mousePosition; } }
        public static int touchCount { get { return _touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !_touch.HasValue) throw new System.ArgumentException("Index out of bounds.");
            return _touch.Value;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Phase(TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Phase(TouchPhase.Ended); }
        public static bool GetMouseButton(int button) { return button == 0 && _touch.HasValue && _touch.Value.phase != TouchPhase.Ended; }
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
        public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }
        public static bool GetButton(string buttonName) { return buttonName == "Fire1" && GetMouseButton(0); }

        private static bool Phase(TouchPhase phase) { return _touch.HasValue && _touch.Value.phase == phase; }

        /// Presses at a screen point in the next frame and releases in the frame after.
        public static void SimulateTap(Vector3 position)
        {
            SimulateSwipe(position, position);
        }

        /// A tap on a collider: it lies under the finger while the finger is down.
        public static void SimulateTap(Vector3 position, Collider under)
        {
            lock (_queued)
            {
                _queued.Enqueue(new Touch { position = position, phase = TouchPhase.Began, _under = under });
                _queued.Enqueue(new Touch { position = position, phase = TouchPhase.Ended, _under = under });
            }
        }

        /// The collider under the finger in this frame, if the Host put one there.
        internal static Collider UnderFinger { get { return _touch.HasValue ? _touch.Value._under : null; } }

        /// Presses at from in the next frame, moves to to in the frame after, then releases there.
        public static void SimulateSwipe(Vector3 from, Vector3 to)
        {
            lock (_queued)
            {
                _queued.Enqueue(new Touch { position = from, phase = TouchPhase.Began });
                if (from != to) _queued.Enqueue(new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
                _queued.Enqueue(new Touch { position = to, phase = TouchPhase.Ended });
            }
        }

        internal static void BeginFrame()
        {
            lock (_queued) _touch = _queued.Count > 0 ? _queued.Dequeue() : (Touch?)null;
            if (_touch.HasValue) _mousePosition = _touch.Value.position;
        }

        internal static void Reset()
        {
            lock (_queued) _queued.Clear();
            _touch = null;
            _mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        internal Collider _under;
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
