/*
 * Every frame, after other updates, moves this object to the pose of the highest-depth active
 * camera, then 30 units forward along that camera's view.
 */
using UnityEngine;

public class BlurPositioner : MonoBehaviour
{
    Transform _transform;
    Vector3 distance;

    void Awake()
    {
        _transform = transform;
        distance = new Vector3(0f, 0f, 30f);
    }

    void LateUpdate()
    {
        var camera = Camera.main;
        var depth = camera.depth;
        var cams = FindObjectsOfType<Camera>();

        // Only a strictly greater depth replaces the pick, so ties keep the camera already chosen,
        // starting with the main camera.
        foreach (var cam in cams)
        {
            if (cam.depth > depth)
            {
                depth = cam.depth;
                camera = cam;
            }
        }

        _transform.position = camera.transform.position;
        _transform.rotation = camera.transform.rotation;
        _transform.Translate(distance, Space.Self);
    }
}
