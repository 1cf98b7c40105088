// Stand-in for UnityEngine.Physics: no physics world is simulated, so a ray cast hits only the
// collider that the Host puts under the finger (Input.SimulateTap), within the distance and layers asked.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Collider under = Input.UnderFinger;
            if (under == null || !under.enabled || !under.gameObject.activeInHierarchy || (layerMask & (1 << under.gameObject.layer)) == 0)
                return false;
            float distance = (under.transform.position - ray.origin).magnitude;
            if (distance > maxDistance)
                return false;
            hitInfo = new RaycastHit { collider = under, point = under.transform.position, distance = distance, normal = -ray.direction };
            return true;
        }
    }
}
