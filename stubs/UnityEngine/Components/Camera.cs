// Stand-in for UnityEngine.Camera: settings kept; screen points map to rays through a plain pinhole model.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled)
                    {
                        continue;
                    }
                    // Unity gives null when no enabled camera is tagged MainCamera; the fallback
                    // to the first enabled camera happens only in this stub.
                    if (cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                    first = first ?? cam;
                }
                return first;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = 2f * position.x / Screen.width - 1f;
            float ny = 2f * position.y / Screen.height - 1f;
            float aspect = (float)Screen.width / Screen.height;
            if (orthographic)
            {
                Vector3 offset = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0f);
                return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(transform.position, transform.rotation * new Vector3(nx * tan * aspect, ny * tan, 1f));
        }
    }
}
