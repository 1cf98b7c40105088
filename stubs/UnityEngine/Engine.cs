// Stand-in for the Unity player loop (the engine is not here): the Host drives frames through it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> _roots = new List<Transform>();
        internal static int _defer;
        private static readonly List<Action> _posted = new List<Action>();
        private static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();

        /// Exceptions thrown by scripts (logged and swallowed, as the Unity player does).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// Runs an action at the start of the next frame (callbacks of outside services); thread-safe.
        public static void Post(Action action)
        {
            lock (_posted) _posted.Add(action);
        }

        /// Runs one frame: posted actions, Start, FixedUpdate steps, Update, coroutines, LateUpdate,
        /// end-of-frame coroutines, a pending scene load, then destroys.
        public static void Step()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            List<Action> now;
            lock (_posted) { now = new List<Action>(_posted); _posted.Clear(); }
            foreach (Action a in now)
            {
                try { a(); }
                catch (Exception e) { LogException(e, "posted callback"); }
            }
            RunStarts();
            // Every owed fixed step runs here, with no cap; Unity limits this catch-up through
            // Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0f && Time._fixedTime + Time.fixedDeltaTime <= Time._time + 1e-6)
            {
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixed = true;
                try { Broadcast("FixedUpdate"); }
                finally { Time._inFixed = false; }
            }
            Broadcast("Update");
            AnimationDriver.Tick();
            RunCoroutines(false);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            SceneManagement.SceneManager.Process();
            RunDestroys();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / Time.frameLength - 1e-4));
        }

        /// The app goes to the background (true) or comes back (false): OnApplicationFocus and OnApplicationPause.
        public static void SetPaused(bool paused)
        {
            if (paused) Send("OnApplicationFocus", false);
            Send("OnApplicationPause", paused);
            if (!paused) Send("OnApplicationFocus", true);
        }

        /// Builds a prefab: objects made by build are not in the scene and get no messages until instantiated.
        public static GameObject Prefab(Func<GameObject> build)
        {
            _defer++;
            GameObject root;
            try { root = build(); }
            finally { _defer--; }
            MakePrefab(root);
            if (_defer == 0) ActivateAll();
            return root;
        }

        /// Takes an object made while a scene builder runs out of the scene, as a prefab asset.
        public static void MakePrefab(GameObject root)
        {
            root._asset = true;
            if (root.transform.parent != null) root.transform.SetParent(null, false);
            _roots.Remove(root.transform);
        }

        /// Destroys every object and clears frames, time, input and the current scene (for tests).
        public static void Reset()
        {
            foreach (Transform root in _roots.ToArray()) DestroyNow(root.gameObject);
            _roots.Clear();
            lock (_posted) _posted.Clear();
            _startQueue.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            Exceptions.Clear();
            _defer = 0;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        internal static void LogException(Exception e, string where)
        {
            Exceptions.Add(e);
            string[] trace = (e.StackTrace ?? "").Split('\n');
            Console.Error.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message);
            for (int i = 0; i < trace.Length && i < 4; i++) Console.Error.WriteLine(trace[i].TrimEnd());
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in FindAll(typeof(MonoBehaviour))) list.Add((MonoBehaviour)c);
            return list;
        }

        internal static IEnumerable<Component> FindAll(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Transform root in _roots.ToArray()) Collect(root.gameObject, type, list);
            return list;
        }

        private static void Collect(GameObject go, Type type, List<Component> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components) if (type.IsInstanceOfType(c) && !c._destroyed) list.Add(c);
            foreach (Transform child in go.transform._children) Collect(child.gameObject, type, list);
        }

        private static void Send(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb._awoken && !mb._destroyed) Messages.Send(mb, message, arg);
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._started && mb._enabledState && !mb._destroyed) Messages.Send(mb, message);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 10 && _startQueue.Count > 0; pass++)
            {
                MonoBehaviour[] list = _startQueue.ToArray();
                _startQueue.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb._destroyed || mb._started || !mb._enabledState) continue;
                    mb._started = true;
                    Messages.Send(mb, "Start");
                }
            }
        }

        internal static void ActivateAll()
        {
            foreach (Transform root in _roots.ToArray()) Activate(root.gameObject);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed && go.activeInHierarchy) Awaken(mb);
            }
            foreach (Transform child in go.transform._children.ToArray()) Activate(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabled && !mb._enabledState && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._enabledState = true;
                Messages.Send(mb, "OnEnable");
                if (!mb._started) _startQueue.Add(mb);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb, null, true);
                if (!mb._enabledState) continue;
                mb._enabledState = false;
                Messages.Send(mb, "OnDisable");
            }
            foreach (Transform child in go.transform._children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was && !now) Deactivate(go);
            else if (!was && now && _defer == 0) Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled)
            {
                if (mb._awoken && _defer == 0 && mb.gameObject.activeInHierarchy) Awaken(mb);
            }
            else if (mb._enabledState)
            {
                mb._enabledState = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { _owner = owner, _routine = routine };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, object key, bool all = false)
        {
            if (key == null && !all) return;
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co._owner, owner) && (all || ReferenceEquals(co, key) || ReferenceEquals(co._routine, key))) co._done = true;
            }
        }

        private static void Resume(Coroutine co)
        {
            try
            {
                while (!co._done)
                {
                    IEnumerator top = co._stack.Peek();
                    if (!top.MoveNext())
                    {
                        co._stack.Pop();
                        if (co._stack.Count == 0) co._done = true;
                        continue;
                    }
                    object y = top.Current;
                    if (y is IEnumerator nested)
                    {
                        co._stack.Push(nested);
                        continue;
                    }
                    co._wait = y;
                    co._waitFrame = Time.frameCount;
                    if (y is WaitForSeconds w) co._waitUntil = Time._time + w._seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                co._done = true;
                LogException(e, "coroutine of " + co._owner.GetType().Name);
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co._wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is Coroutine c) return c._done;
            if (w is AsyncOperation a) return a.isDone;
            if (w is WaitForSeconds) return Time._time >= co._waitUntil - 1e-6 && Time.frameCount > co._waitFrame;
            return Time.frameCount > co._waitFrame;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._done && Ready(co, endOfFrame)) Resume(co);
            }
            _coroutines.RemoveAll(c => c._done);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            _destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time._time + delay));
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<KeyValuePair<Object, double>> due = _destroyQueue.FindAll(e => e.Value <= Time._time + 1e-6);
                if (due.Count == 0) return;
                _destroyQueue.RemoveAll(e => e.Value <= Time._time + 1e-6);
                foreach (KeyValuePair<Object, double> e in due) DestroyNow(e.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform is skipped silently here; Unity refuses it too but logs an error.
            if (ReferenceEquals(obj, null) || obj._destroyed || obj is Transform) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.Siblings().Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null, true);
                    if (mb._enabledState)
                    {
                        mb._enabledState = false;
                        Messages.Send(mb, "OnDisable");
                    }
                    if (mb._awoken) Messages.Send(mb, "OnDestroy");
                }
                c.gameObject._components.Remove(c);
                c._destroyed = true;
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null, true);
                    if (mb._awoken && !mb._destroyed) Messages.Send(mb, "OnDestroy");
                }
                c._destroyed = true;
            }
            go._destroyed = true;
            foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child.gameObject);
        }
    }
}
