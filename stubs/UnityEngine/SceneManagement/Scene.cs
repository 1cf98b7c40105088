// Stand-in for UnityEngine.SceneManagement.Scene and LoadSceneMode: a scene's name and build index.

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }

        /// <summary>
        /// Returns every non-kept root, whichever scene this is.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            return Engine._roots.FindAll(t => t != null && !t.gameObject._keep).ConvertAll(t => t.gameObject).ToArray();
        }
    }

    public enum LoadSceneMode { Single = 0, Additive = 1 }
}
