// Stand-in for UnityEngine.Component / Behaviour / MonoBehaviour (skeleton; the engine core fills it).
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
