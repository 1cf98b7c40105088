// Stand-in for UnityEngine.GameObject (skeleton; the engine core fills it).
namespace UnityEngine
{
    public class GameObject : Object
    {
        public Transform transform;
    }
}
