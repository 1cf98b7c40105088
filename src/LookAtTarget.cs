/*
 * Eases this object toward posRef while a shot is in play. The shot-begin event turns the easing
 * on, and any save result from PointsManager.onParada turns it off. LateUpdate moves the position
 * only while the easing is on.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform lookAt;
    public Transform posRef;

    public float lookAtSpeed;
    public float posSpeed;

    Vector3 initPos;

    bool _smoothLookAt;

    private void Awake()
    {
        _smoothLookAt = false;
        initPos = transform.position;
    }

    private void OnEnable()
    {
        ShootManager.eventShootBegin += OnShootEvent;
        PointsManager.onParada += OnParada;
    }

    private void OnDisable()
    {
        ShootManager.eventShootBegin -= OnShootEvent;
        PointsManager.onParada -= OnParada;
    }

    void OnShootEvent()
    {
        _smoothLookAt = true;
    }

    void OnParada(PARADA p)
    {
        _smoothLookAt = false;
    }

    void LateUpdate()
    {
        if (_smoothLookAt)
        {
            // t = posSpeed × deltaTime, for example 3 × 0.016 ≈ 0.05, so each frame takes a small
            // step scaled to the frame rate; Vector3.Slerp clamps t above 1, and the object then
            // snaps to posRef.
            transform.position = Vector3.Slerp(transform.position, posRef.position, posSpeed * Time.deltaTime);
        }
    }

    internal void SetTarget(Transform target)
    {
        lookAt = target; 
    }
}
