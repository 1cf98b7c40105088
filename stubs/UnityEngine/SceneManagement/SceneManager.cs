// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are builders the Host registers, loaded at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly List<KeyValuePair<Scene, Action>> _scenes = new List<KeyValuePair<Scene, Action>>();
        private static readonly List<AsyncOperation> _loads = new List<AsyncOperation>();
        private static Scene _active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// The Host registers each scene: its builder creates the scene's GameObjects.
        public static void Register(string name, int buildIndex, Action builder)
        {
            _scenes.RemoveAll(s => s.Key.name == name || s.Key.buildIndex == buildIndex);
            _scenes.Add(new KeyValuePair<Scene, Action>(new Scene(name, buildIndex), builder));
        }

        public static Scene GetActiveScene() { return _active; }

        public static void LoadScene(string sceneName) { Queue(_scenes.FindIndex(s => s.Key.name == sceneName), sceneName, true); }
        public static void LoadScene(int sceneBuildIndex) { Queue(_scenes.FindIndex(s => s.Key.buildIndex == sceneBuildIndex), "#" + sceneBuildIndex, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(_scenes.FindIndex(s => s.Key.name == sceneName), sceneName, false); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(_scenes.FindIndex(s => s.Key.buildIndex == sceneBuildIndex), "#" + sceneBuildIndex, false); }

        private static AsyncOperation Queue(int index, string what, bool now)
        {
            if (index < 0)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            KeyValuePair<Scene, Action> entry = _scenes[index];
            AsyncOperation op = new AsyncOperation();
            op._activate = () => Load(entry.Key, entry.Value);
            if (now) op.progress = 0.9f;
            _loads.Add(op);
            return op;
        }

        /// At the end of each frame: an async load advances (to 0.9 in two frames), then switches once activation is allowed.
        internal static void Process()
        {
            if (_loads.Count == 0) return;
            AsyncOperation op = _loads[0];
            if (op.progress < 0.9f)
            {
                // Progress moves by fixed steps here, not by real loading work as in Unity.
                op.progress = Math.Min(0.9f, op.progress + 0.45f);
                return;
            }
            if (!op.allowSceneActivation) return;
            _loads.RemoveAt(0);
            op._activate();
            op.progress = 1f;
            op.isDone = true;
        }

        private static void Load(Scene scene, Action builder)
        {
            foreach (Transform root in Engine._roots.ToArray())
            {
                if (!root.gameObject._keep) Engine.DestroyNow(root.gameObject);
            }
            _active = scene;
            Engine._defer++;
            try { builder(); }
            catch (Exception e) { Engine.LogException(e, "builder of scene " + scene.name); }
            finally { Engine._defer--; }
            if (Engine._defer == 0) Engine.ActivateAll();
            if (sceneLoaded != null)
            {
                foreach (Delegate d in sceneLoaded.GetInvocationList())
                {
                    // Handlers are always given LoadSceneMode.Single, since no call here loads
                    // additively as Unity can.
                    try { ((Action<Scene, LoadSceneMode>)d)(scene, LoadSceneMode.Single); }
                    catch (Exception e) { Engine.LogException(e, "sceneLoaded handler"); }
                }
            }
            foreach (MonoBehaviour mb in Engine.Behaviours()) Messages.Send(mb, "OnLevelWasLoaded", scene.buildIndex);
        }

        internal static void Reset()
        {
            _loads.Clear();
            _active = default(Scene);
            sceneLoaded = null;
        }
    }
}
