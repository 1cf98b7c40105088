// Stand-in for the Unity player loop (the engine is not here): the Host drives frames through it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<Action> _posted = new List<Action>();

        /// <summary>Runs an action at the start of the next frame (callbacks of outside services).</summary>
        public static void Post(Action action)
        {
            lock (_posted) _posted.Add(action);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            List<Action> now;
            lock (_posted) { now = new List<Action>(_posted); _posted.Clear(); }
            foreach (Action a in now) a();
        }
    }
}
