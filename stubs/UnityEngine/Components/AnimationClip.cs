// Stand-in for UnityEngine.AnimationClip and AnimationEvent: a named length with events; no curves are sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> _events = new List<AnimationEvent>();

        /// <summary>
        /// length is a writable field here and is set by the constructor. In Unity it is read-only
        /// and comes from the clip's curves.
        /// </summary>
        public float length;
        public WrapMode wrapMode;

        public AnimationClip(string name, float length = 0f)
        {
            this.name = name;
            this.length = length;
        }

        public AnimationEvent[] events
        {
            get { return _events.ToArray(); }
            set
            {
                _events.Clear();
                foreach (AnimationEvent e in value)
                {
                    AddEvent(e);
                }
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            int i = _events.Count;
            while (i > 0 && _events[i - 1].time > evt.time)
            {
                i--;
            }
            _events.Insert(i, evt);
        }
    }
}
