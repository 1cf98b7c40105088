// Stand-in for UnityEngine.Rigidbody: properties kept; forces change the kept velocity as Unity's force modes say; no motion is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyInterpolation interpolation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += VelocityChange(force, mode);
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                angularVelocity += VelocityChange(torque, mode);
            }
        }

        private Vector3 VelocityChange(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.VelocityChange: return v;
                case ForceMode.Impulse: return v / mass;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                default: return v * Time.fixedDeltaTime / mass;
            }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public RaycastHit[] SweepTestAll(Vector3 direction, float maxDistance)
        {
            // Always empty in this stub, since no colliders are swept; Unity returns every
            // collider the body would hit along direction within maxDistance.
            return new RaycastHit[0];
        }
    }
}
