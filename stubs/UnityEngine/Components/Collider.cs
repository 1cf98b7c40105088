// Stand-in for UnityEngine.Collider and Collision: plain data, no contacts are computed.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Raycast never hits here, where Unity tests the ray against this collider's shape.
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;

        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
