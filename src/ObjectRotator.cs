/*
 * Spins the object about its own up axis at rotationSpeed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour
{
    private Transform _transform;
    public float rotationSpeed;

    private void Awake()
    {
        _transform = transform;
    }

    private void Update()
    {
        _transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
    }
}
