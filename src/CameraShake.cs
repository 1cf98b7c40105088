using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public Transform camTransform;

    private Vector3 originalPos;

    /// <summary>
    /// These are static, so all CameraShake instances share the remaining time and the active flag.
    /// </summary>
    public static float shakeDuration = 0;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    private static bool _isActive;
    /// <summary>
    /// This instance's camTransform is off its rest position. The instance that ends a shake clears
    /// the shared flag, so each other instance puts its own camera back through this one.
    /// </summary>
    private bool _offset;

    void Awake()
    {
        _isActive = false;

        if (camTransform == null)
        {
            camTransform = (Transform)GetComponent(typeof(Transform));
        }
    }

    void OnEnable()
    {
        ShootManager.onSimulationEnd += OnSimulationEnd;
        originalPos = camTransform.localPosition;
    }
    void OnDisable()
    {
        ShootManager.onSimulationEnd -= OnSimulationEnd;
    }

    void OnSimulationEnd()
    {
        PARADA parada = PointsManager.GetLastParada();
        // For results other than GOOD or PERFECT, shakeDuration is left as it was before the call.
        if (parada == PARADA.GOOD)
            shakeDuration = 0.5f;
        else if (parada == PARADA.PERFECT)
            shakeDuration = 0.75f;
        ShakeCamera(shakeDuration);
    }
    void Update()
    {

        if (_isActive)
        {
            if (shakeDuration > 0)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                _offset = true;

                // This uses unscaled time, so the shake still runs down while the game is paused
                // or time is scaled.
                shakeDuration -= Time.unscaledDeltaTime * decreaseFactor;
            }
            else
            {
                // The camera goes back to its rest position when the shake ends.
                camTransform.localPosition = originalPos;
                _offset = _isActive = false;
                shakeDuration = 0f;
            }
        }
        else if (_offset)
        {
            camTransform.localPosition = originalPos;
            _offset = false;
        }
    }

    public void ShakeCamera(float duration)
    {
        // Records the rest position before the offsets start, so that each frame's offset is
        // measured from this point and does not build up over frames; a shake started during
        // another keeps the rest position it had.
        if (!_offset)
            this.originalPos = camTransform.localPosition;
        _isActive = true;
        shakeDuration = duration;
    }
}
