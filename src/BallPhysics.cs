/*
 * Spins the ball and tracks its motion while a shot is in flight, and reports its direction and
 * speed to other code. While enabled it listens to ShootManager's static shot-begin and shot-end
 * events. At shot begin it turns the collider on, resets the tracked positions and picks a spin
 * axis from bm's current effect. At shot end it turns the collider off. While bm reports a shot,
 * each physics step advances the spin and records the last two positions; otherwise direction and
 * speed come from the Rigidbody. Start must run before the first shot-begin event, because the
 * handler uses the cached collider and transform.
 */
using UnityEngine;

public class BallPhysics : MonoBehaviour
{
    public ShootManager bm;
    
    private Collider _collider;
    private Rigidbody _rb;
    private Transform _cachedTrans;

    /// <summary>
    /// Positions at the last two physics steps of the current shot; GetBallDirection takes their
    /// difference.
    /// </summary>
    private Vector3 _previousPos;
    private Vector3 _currentPos;

    private Vector3 _rotationVect;
    /// <summary>
    /// Accumulated Euler angles in degrees, seeded from the rotation at Start; each step rebuilds
    /// the rotation from this total.
    /// </summary>
    private Vector3 _eulerRot;
    private float _rotationPower;

    Quaternion _rot;


    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<Collider>();
        _rb = GetComponent<Rigidbody>();
        _cachedTrans = transform;
        _rot = _cachedTrans.rotation;
        _eulerRot = _rot.eulerAngles;
    }

    private void OnEnable()
    {
        ShootManager.eventShootBegin += SetBallRotationVector;
        ShootManager.eventShootEnd += DisableCollider;
    }
    private void OnDisable()
    {
        ShootManager.eventShootBegin -= SetBallRotationVector;
        ShootManager.eventShootEnd -= DisableCollider;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only these two tags are checked; any other collision leaves the velocity to the physics
        // engine.
        if (collision.gameObject.CompareTag("GKHands"))
        {
        }
        else if (collision.gameObject.CompareTag("Net"))
        {
            // Halves the speed and keeps the direction, e.g. 20 units/s becomes 10.
            _rb.velocity /= 2f;
        }
    }

    private void DisableCollider()
    {
        _collider.enabled = false;
    }

    private void FixedUpdate()
    {
        if(bm.IsShooting())
        {
            // Per-step degrees are axis × step × power, so the spin rate follows _rotationPower
            // set at shot begin.
            _eulerRot += _rotationVect * Time.fixedDeltaTime * _rotationPower;
            _cachedTrans.rotation = Quaternion.Euler(_eulerRot);
            // Shifting before reading keeps the pair exactly one physics step apart.
            _previousPos = _currentPos;
            _currentPos = _cachedTrans.position;
        }
    }

    public Vector3 GetBallDirection()
    {
        if (bm.IsShooting())
        {
            // The last move of the ball along the curve, one physics step apart.
            return (_currentPos - _previousPos).normalized;
        }
        else
        {
            // A kinematic body is not moved by its velocity, so the ball counts as still and gets
            // a zero direction.
            if (! _rb.isKinematic)
            {
                return _rb.velocity.normalized;
            }
            return Vector3.zero;
        }
            
    }

    public float GetBallVelocity()
    {
        if (bm.IsShooting())
        {
            // During a shot the speed comes from ShootManager rather than from the Rigidbody.
            return bm.GetBallVelocity();
        }
        else
        {
            if (!_rb.isKinematic)
            {
                return _rb.velocity.magnitude;
            }
            return 0;
        }
    }

    public Vector3 GetRotation()
    {
        return _rotationVect;
    }

    private void SetBallRotationVector()
    {
        _collider.enabled = true;
        // Both start at the shot origin, so the first measured step is not taken from where an
        // earlier shot ended.
        _previousPos = _currentPos = _cachedTrans.position;

        switch (bm.GetCurrentEffect())
        {
            case EFFECT_TYPE.CURVE: _rotationVect = new Vector3(0, 1, 0.1f); break;
            case EFFECT_TYPE.DRIVEN: _rotationVect = new Vector3(-0.9f, -0.1f, 0); break;
            case EFFECT_TYPE.TOPSPIN: _rotationVect = new Vector3(0.3f, -0.7f, 0); break;
            case EFFECT_TYPE.ROBERTOCARLOS: _rotationVect = new Vector3(0f, 0.8f, 0.2f); break;
            case EFFECT_TYPE.TRIVELA: _rotationVect = new Vector3(0f, -1, 0.1f);  break;
            case EFFECT_TYPE.KNUCKLE: _rotationVect = new Vector3(0.1f, -0.2f, 0.7f); break;
            case EFFECT_TYPE.NONE: _rotationVect = new Vector3(0.3f, 0f, 0.1f); break;
            // An unlisted effect keeps the axis from the previous shot.
            default: break;
        }

        // Shorter curves spin faster. For example, a curve time of 2 gives a power of 500; with
        // the CURVE axis (0, 1, 0.1) and a 0.02 s step, y gains 10 degrees and z gains 1 degree
        // per step.
        _rotationPower = 1000 / bm.GetTotalCurveTime();
    }

}
