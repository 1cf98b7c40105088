// Stand-in for UnityEngine.Transform (skeleton; the engine core fills it).
namespace UnityEngine
{
    public class Transform : Component
    {
    }
}
