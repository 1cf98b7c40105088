// Stand-in for UnityEngine.Animation (legacy): plays named clips over simulated time and fires their events; a clip of length 0 ends at once, its events fired.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        internal float from;
        internal bool fresh;

        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;

        public float length { get { return clip.length; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
        private List<AnimationState> _states = new List<AnimationState>();
        private AnimationState _playing;
        private bool _wasLive;

        public AnimationClip clip;
        public bool playAutomatically = true;

        public Animation()
        {
            AnimationDriver.Register(this);
        }

        public bool isPlaying { get { return _playing != null; } }

        public bool IsPlaying(string name) { return _playing != null && _playing.name == name; }

        public AnimationState this[string name] { get { return State(name); } }

        public void AddClip(AnimationClip clip, string newName) { _clips[newName] = clip; }

        // The default clip can also be played by its own name.
        public AnimationClip GetClip(string name)
        {
            if (_clips.TryGetValue(name, out AnimationClip c))
            {
                return c;
            }
            return clip != null && clip.name == name ? clip : null;
        }

        private AnimationState State(string name)
        {
            AnimationState state = _states.Find(s => s.name == name);
            AnimationClip c = GetClip(name);
            if (state == null && c != null)
            {
                state = new AnimationState { name = name, clip = c };
                _states.Add(state);
            }
            return state;
        }

        public bool Play() { return clip != null && Play(clip.name); }

        // As in Unity, playing the state that is already playing does not rewind it; a state starts from its own time.
        public bool Play(string animation)
        {
            AnimationState state = State(animation);
            if (state == null || !AnimationDriver.IsLive(this))
            {
                return false;
            }
            if (_playing != state)
            {
                _playing = state;
                state.from = state.time;
                state.fresh = true;
            }
            Advance(0f);
            return true;
        }

        // Stopping rewinds every state.
        public void Stop()
        {
            _playing = null;
            foreach (AnimationState s in _states)
            {
                s.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in _states)
            {
                Rewind(s.name);
            }
        }

        public void Rewind(string name)
        {
            AnimationState state = State(name);
            if (state != null)
            {
                state.time = 0f;
                state.from = 0f;
                state.fresh = true;
            }
        }

        // Nothing is drawn, so there is no pose to sample.
        public void Sample()
        {
        }

        internal void Tick(float deltaTime)
        {
            bool live = AnimationDriver.IsLive(this);
            if (live && !_wasLive && playAutomatically && clip != null)
            {
                _wasLive = true;
                Play();
                return;
            }
            _wasLive = live;
            if (!live)
            {
                Stop();
            }
            else if (_playing != null)
            {
                Advance(deltaTime);
            }
        }

        // Moves the state's time on (backwards for a negative speed), fires the events passed, and ends
        // the state at its end (or loops it); an ending state fires all its events not yet passed.
        private void Advance(float deltaTime)
        {
            AnimationState state = _playing;
            bool forward = state.speed >= 0f;
            float start = state.from;
            bool fresh = state.fresh;
            state.time += deltaTime * state.speed;
            bool end = forward ? state.time >= state.length : state.time <= 0f;
            float stop = end ? (forward ? float.PositiveInfinity : float.NegativeInfinity) : state.time;
            state.from = state.time;
            state.fresh = false;
            foreach (AnimationEvent evt in state.clip.events)
            {
                float t = forward ? evt.time : -evt.time;
                float a = forward ? start : -start;
                float b = forward ? stop : -stop;
                if ((t > a || fresh && t == a) && t <= b && _playing == state)
                {
                    AnimationDriver.Fire(gameObject, evt);
                }
            }
            if (!end || _playing != state)
            {
                return;
            }
            if (state.clip.wrapMode == WrapMode.Loop && state.length > 0f)
            {
                state.time = forward ? state.time - state.length : state.time + state.length;
                state.from = forward ? 0f : state.length;
                state.fresh = true;
                return;
            }
            _playing = null;
            state.time = 0f;
        }
    }
}
