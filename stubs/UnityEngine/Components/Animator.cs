// Stand-in for UnityEngine.Animator and its controller: parameters kept; triggers move between named states whose clips' events fire over simulated time (all at once for a clip of length 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    // A controller is built by the scene: AddState gives a state its clip (the first state is the default one),
    // AddTransition makes a trigger lead to a state from any state.
    public class RuntimeAnimatorController : Object
    {
        private readonly List<string> _states = new List<string>();
        private readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();
        private readonly Dictionary<string, string> _transitions = new Dictionary<string, string>();
        private readonly List<AnimatorControllerParameter> _parameters = new List<AnimatorControllerParameter>();

        public AnimationClip[] animationClips
        {
            get
            {
                List<AnimationClip> clips = new List<AnimationClip>();
                foreach (string state in _states)
                {
                    if (_clips[state] != null && !clips.Contains(_clips[state]))
                    {
                        clips.Add(_clips[state]);
                    }
                }
                return clips.ToArray();
            }
        }

        internal AnimatorControllerParameter[] parameters { get { return _parameters.ToArray(); } }
        internal string defaultState { get { return _states.Count > 0 ? _states[0] : null; } }

        public void AddState(string state, AnimationClip clip)
        {
            if (!_clips.ContainsKey(state))
            {
                _states.Add(state);
            }
            _clips[state] = clip;
        }

        public void AddTransition(string trigger, string state)
        {
            _transitions[trigger] = state;
            AddParameter(trigger, AnimatorControllerParameterType.Trigger);
        }

        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            if (_parameters.TrueForAll(p => p.name != name))
            {
                _parameters.Add(new AnimatorControllerParameter { name = name, type = type });
            }
        }

        internal bool HasState(string state) { return _clips.ContainsKey(state); }
        internal AnimationClip ClipOf(string state) { return _clips.TryGetValue(state, out AnimationClip c) ? c : null; }
        internal string TargetOf(string trigger) { return _transitions.TryGetValue(trigger, out string s) ? s : null; }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            _name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }
        public float normalizedTime { get; }

        public bool IsName(string name) { return _name != null && (name == _name || name == "Base Layer." + _name); }
    }

    public class Animator : Behaviour
    {
        // A list (not a dictionary) so that Instantiate gives the copy its own values.
        private List<ParameterValue> _values = new List<ParameterValue>();
        private readonly List<string> _triggers = new List<string>();
        private RuntimeAnimatorController _controller;
        private string _state;
        private float _time;
        private float _firedUpTo;

        public float speed = 1f;

        public Animator()
        {
            AnimationDriver.Register(this);
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                _controller = value;
                _state = null;
            }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return _controller != null ? _controller.parameters : new AnimatorControllerParameter[0]; }
        }

        public void SetFloat(string name, float value) { Set(name, value); }
        public float GetFloat(string name) { return Get(name); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return (int)Get(name); }
        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(name) != 0f; }

        private float Get(string name)
        {
            ParameterValue p = _values.Find(v => v.name == name);
            return p != null ? p.value : 0f;
        }

        /// <summary>
        /// Any name is stored here, even one the controller lacks, where Unity ignores it with a
        /// warning. All kinds share one float, so SetInteger("n", 16777217) reads back 16777216.
        /// </summary>
        private void Set(string name, float value)
        {
            ParameterValue p = _values.Find(v => v.name == name);
            if (p == null)
            {
                _values.Add(new ParameterValue { name = name, value = value });
            }
            else
            {
                p.value = value;
            }
        }

        public void SetTrigger(string name)
        {
            if (!_triggers.Contains(name))
            {
                _triggers.Add(name);
            }
        }

        public void ResetTrigger(string name) { _triggers.Remove(name); }

        // A state whose clip has no length counts as finished (normalizedTime 1).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored: every index reports the one state.
            float length = ClipLength();
            return new AnimatorStateInfo(_state, length, length > 0f ? _time / length : 1f);
        }

        private float ClipLength()
        {
            AnimationClip clip = _state != null ? _controller.ClipOf(_state) : null;
            return clip != null ? clip.length : 0f;
        }

        // Once a frame while active: the state's time advances, the default state or a set trigger's
        // transition enters its state (a trigger is used up by its transition), and due events fire.
        internal void Tick(float deltaTime)
        {
            if (!AnimationDriver.IsLive(this))
            {
                _state = null;
                return;
            }
            if (_controller == null)
            {
                return;
            }
            _time += deltaTime * speed;
            string next = _state == null ? _controller.defaultState : null;
            if (next == null)
            {
                // A trigger jumps at once to its state from any state, with no blend duration or
                // exit time as Unity's transitions can have. Bools, ints and floats never cause a
                // transition. Each tick uses only the first set trigger, in setting order, that
                // has a transition; the rest stay set.
                foreach (string trigger in _triggers)
                {
                    next = _controller.TargetOf(trigger);
                    if (next != null)
                    {
                        _triggers.Remove(trigger);
                        break;
                    }
                }
            }
            if (next != null && _controller.HasState(next))
            {
                _state = next;
                _time = 0f;
                _firedUpTo = float.NegativeInfinity;
            }
            FireDueEvents();
        }

        [System.Serializable]
        private class ParameterValue
        {
            public string name;
            public float value;
        }

        private void FireDueEvents()
        {
            AnimationClip clip = _state != null ? _controller.ClipOf(_state) : null;
            if (clip == null)
            {
                return;
            }
            string state = _state;
            float from = _firedUpTo;
            // Time keeps growing past the clip's length and never wraps, so each event fires once
            // per entry into the state. A looping clip in Unity fires its events again on every
            // loop.
            float to = clip.length > 0f ? _time : float.PositiveInfinity;
            _firedUpTo = to;
            foreach (AnimationEvent evt in clip.events)
            {
                if (evt.time > from && evt.time <= to && _state == state)
                {
                    AnimationDriver.Fire(gameObject, evt);
                }
            }
        }
    }
}
