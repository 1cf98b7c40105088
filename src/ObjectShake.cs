/*
 * Jitters a transform's local position around the spot it held when ShakeThing was called, for the
 * given number of seconds, then puts it back. Update does nothing until ShakeThing arms it. Each
 * frame it adds a random offset inside a sphere of radius shakeAmount and counts the remaining
 * time down by deltaTime times decreaseFactor.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour
{
    public Transform camTransform;

    // How long the object should shake for.
    private float shakeDuration = 1f;

    // Amplitude of the shake. A larger value shakes the camera harder.
    private float shakeAmount = 0.0000000000000000000001f;
    private float decreaseFactor = 1.0f;

    private bool _isActive;
    private Vector3 originalPos;

    void Awake()
    {
        _isActive = false;
        if (camTransform == null) {
            camTransform = GetComponent(typeof (Transform)) as Transform;
        }
    }

    void Update()
    {
        if (_isActive)
        {
            if (shakeDuration > 0)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                shakeDuration -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                _isActive = false;
                shakeDuration = 0f;
                // Snapping back to originalPos removes the last random offset, so the object ends
                // exactly where it started.
                camTransform.localPosition = originalPos;
            }
        }
    }

    public void ShakeThing(float duration)
    {
        shakeDuration = duration;
        originalPos = camTransform.localPosition;
        _isActive = true;
    }
}
