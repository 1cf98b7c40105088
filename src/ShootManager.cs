/*
 * Moves a ball along a shot curve in fixed steps, then hands it to rigidbody physics when a sweep
 * hits a goal frame, keeper or hands, or when the flight nears its end. StartShoot samples the
 * curve and reads the flight time from the current ShootInfo, so SetShot and SetShootAttributes
 * must be called first. A keeper save reported through OnParada stretches the flight time so the
 * ball arrives with the save animation. At step 0.98 the ball is caught, bounced or released.
 * After release, a two-second recording window ends with eventShootEnd and StopBall.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootManager : MonoBehaviour
{
    public Transform ball;

    public Transform leftHandBone;

    Rigidbody rb;

    Vector3[] curvePath;
    bool _shooting;
    bool _recording;

    ShotCurve shot;
    float currentStep;
    float simulationTime;
    float velocity;
    float curveDistance;
    float curveTime;
    float recordTime;
    BallRendererController _ballRenderer;
    Vector3 ballVelocity;

    /// <summary>
    /// The static hooks start as no-op lambdas, so invoking them works with no subscribers; the
    /// null checks cover a listener assigning null.
    /// </summary>
    public static Action eventShootBegin = () => { };
    public static Action eventShootEnd = () => { };
    public static Action onSimulationEnd = () => { };
    public static Action<float> onShootCalculated = (a) => { };
    /// <summary>
    /// Seconds after release or catch before eventShootEnd fires.
    /// </summary>
    float afterGoalTime = 2;

    Vector3 previousPosition;

    TrailRenderer trail;

    public BallPhysics ballPhys;
    public GKAnimationManager gkAnimation;

    public ParticleSystem particles;

    /// <summary>
    /// Seconds elapsed since a late save started the magic flight; passed to
    /// MyPhysics.GetGravityYForce each tick.
    /// </summary>
    private float _magicFlightStep;
    /// <summary>
    /// Flight time from ShootInfo, kept so save adjustments start from it rather than stacking on
    /// earlier ones.
    /// </summary>
    private float _originalCurveTime;
    /// <summary>
    /// Makes the step-0.98 outcome run once per shot.
    /// </summary>
    private bool _destinyDecided;
    private bool _magicFlight;

    /// <summary>
    /// Set by PointsManager.onCounterReady and cleared by StartShoot; while it is set, any save
    /// counts as PERFECT.
    /// </summary>
    private bool _counterReady;

    private ShootInfo currentShoot;

    private PARADA currentParada;

    private void Awake()
    {
        if (particles == null)
        {
            // GameObject.Find returns null if no object of that name exists, and GetComponent then
            // throws; the same holds for Pelota.
            particles = GameObject.Find("ParadaParticles").GetComponent<ParticleSystem>();
        }

        _ballRenderer = GameObject.Find("Pelota").GetComponent<BallRendererController>();

        _recording = false;
        trail = ball.GetComponent<TrailRenderer>();
        trail.enabled = false;

        rb = ball.GetComponent<Rigidbody>();
        // Interpolation smooths the rendering of the kinematic MovePosition steps between physics
        // ticks.
        rb.interpolation = RigidbodyInterpolation.Interpolate;
    }

    private void OnEnable()
    {
        GKAnimationManager.onActivateJump += OnParada;
        PointsManager.onCounterReady += OnCounterReady;
    }

    private void OnDisable()
    {
        GKAnimationManager.onActivateJump -= OnParada;
        PointsManager.onCounterReady -= OnCounterReady;
    }

    private bool _gkControlled;

    internal void SetInitialPositions()
    {
        _gkControlled = false;
        rb.isKinematic = true;
        _shooting = false;
        // Needs SetShot first.
        ball.position = shot.GetCurvePoint(0);
    }

    internal float GetRemainingTime()
    {
        // Real seconds left: step 0.75 with curveTime 1 at time scale 0.5 gives 0.25 / 0.5 = 0.5
        // s.
        return (1 - currentStep) * curveTime / Time.timeScale;
    }

    internal void UpdateCurve(Transform init, Transform target)
    {
        shot.CalculateCurve(init, target);
        shot.RenderShot();
    }

    internal void SetNewTargetWithPhysics(Transform target)
    {
        ActivatePhysicsWithDirection((target.position - ball.position).normalized);
    }

    internal void ModifyEndPoint(Transform target)
    {
        shot.SetNewTarget(target);
    }

    internal void SetShootAttributes(ShootInfo shoot)
    {
        currentShoot = shoot;
        shot.SetEffect(shoot.GetEffect());
    }

    private void CalculatePath()
    {
        int steps = 20;
        // 21 samples, 20 evenly spaced plus the exact end, give CurveDistance a polyline to
        // measure.
        this.curvePath = new Vector3[steps + 1];
        for (int i = 0; i < steps; i++)
        {
            curvePath[i] = shot.GetCurvePoint((float) i / steps);
        }

        curvePath[steps] = shot.GetCurvePoint(1f);
        this.curveDistance = MyPhysics.CurveDistance(ref curvePath);
        // Scales the release push and torque; BounceTo uses a third of it, 10.
        this.velocity = 30f;
        this.curveTime = currentShoot.GetTime();
        this._originalCurveTime = curveTime;

        if (onShootCalculated != null)
        {
            // Listeners get the flight time before eventShootBegin fires.
            onShootCalculated(curveTime);
        }
    }

    internal float GetCurrentStep()
    {
        return currentStep;
    }

    internal float GetTotalCurveTime()
    {
        if (currentShoot.GetTarget() == GOAL_TARGET.BOT_CENTER || currentShoot.GetTarget() == GOAL_TARGET.MID_CENTER ||
            currentShoot.GetTarget() == GOAL_TARGET.TOP_CENTER)
        {
            // Center targets get 10 percent extra, held between 0.1 and 0.2 s: 1.5 s becomes 1.65,
            // 3 s becomes 3.2, and 0.5 s becomes 0.6.
            return curveTime + Mathf.Clamp(curveTime * .1f, .1f, .2f);
        }

        return curveTime;
    }

    internal GOAL_TARGET GetCurrentTarget()
    {
        return currentShoot.GetTarget();
    }

    void ActivatePhysics()
    {
        _shooting = false;
        rb.isKinematic = false;
        rb.useGravity = true;
        // ballVelocity is the last tick's displacement, so the velocity change is 31 times it: 0.5
        // units per tick becomes 15.5 units per second.
        rb.AddForce(ballVelocity * velocity + ballVelocity, ForceMode.VelocityChange);
        rb.AddTorque(ballPhys.GetRotation() * velocity, ForceMode.VelocityChange);
        _recording = true;
        recordTime = Time.time;
    }

    void ActivatePhysicsWithDirection(Vector3 forceDir)
    {
        _shooting = false;
        rb.isKinematic = false;
        rb.useGravity = true;
        // Unlike ActivatePhysics, this is ForceMode.Force on a unit direction, so the resulting
        // speed depends on mass and the physics step.
        rb.AddForce(forceDir * velocity, ForceMode.Force);
        rb.AddTorque(ballPhys.GetRotation() * velocity, ForceMode.VelocityChange);
        _recording = true;
        recordTime = Time.time;
    }

    public IEnumerator Shoot()
    {
        // Returns the ball to the curve start without starting a flight; _shooting is not touched.
        rb.isKinematic = true;
        trail.enabled = false;
        ball.position = shot.GetCurvePoint(0);
        yield return null;
    }

    public void StartShoot()
    {
        // Reset to TOO_LATE so a save from the previous shot can't carry over; OnParada overwrites
        // it during flight.
        currentParada = PARADA.TOO_LATE;
        // Clears leftover physics motion before the ball goes kinematic.
        StopBall(true);
        CalculatePath();
        _destinyDecided = false;
        _counterReady = false;
        if (eventShootBegin != null)
        {
            eventShootBegin();
        }

        _recording = false;
        trail.enabled = true;
        simulationTime = 0;
        currentStep = 0;
        _magicFlight = false;
        rb.useGravity = false;
        rb.isKinematic = true;
        _shooting = true;
        // Seeding previousPosition makes the first tick's ballVelocity zero instead of a jump from
        // an old position.
        previousPosition = ball.position;
        _ballRenderer.ShowBall();
    }

    internal Vector3 GetBallVelocityDir()
    {
        // Steps back one frame in curve parameter and returns the unnormalized offset from there
        // to the ball.
        Vector3 previous = shot.GetCurvePoint(currentStep - Time.deltaTime / curveTime);
        return ball.position - previous;
    }

    internal void SetShot(ShotCurve shot)
    {
        this.shot = shot;
    }

    internal Vector3 GetBallPosition()
    {
        return ball.position;
    }

    public void StopBall(bool mustResetTrailRunner = true)
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.useGravity = false;
        rb.isKinematic = true;
        _gkControlled = false;
        _shooting = false;
        _recording = false;
    }

    void FixedUpdate()
    {
        if (_gkControlled)
        {
            // While the keeper holds the ball, it is pinned to the left hand bone every tick.
            ball.position = leftHandBone.position;
        }

        if (_shooting)
        {
            Vector3 finalPosition = shot.GetCurvePoint(currentStep);
            // Actual per-tick displacement, later used as the release velocity and the bounce
            // side.
            ballVelocity = ball.position - previousPosition;
            previousPosition = ball.position;
            if (_magicFlight)
            {
                finalPosition.y += MyPhysics.GetGravityYForce(_magicFlightStep);
                _magicFlightStep += Time.fixedDeltaTime;
            }


            // MovePosition on a kinematic body lets interpolation and the contact checks see the
            // motion.
            rb.MovePosition(finalPosition);

            // With curveTime 1.2 and 0.02 s ticks, the step reaches 1 after 60 ticks.
            currentStep += Time.fixedDeltaTime / curveTime;
            simulationTime += Time.fixedDeltaTime;
            finalPosition = shot.GetCurvePoint(currentStep);

            RaycastHit[] hits;

            float distance = .8f;
            // Sweeps 0.8 units toward the next point; the first goal frame, keeper or hands hit
            // releases the ball to physics.
            hits = rb.SweepTestAll(finalPosition - ball.position, distance);

            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.CompareTag("Physics") || hits[i].collider.CompareTag("Goalkeeper") ||
                    hits[i].collider.CompareTag("GKHands"))
                {
                    ActivatePhysics();
                    break;
                }
            }

            // PERFECT waits out the remaining flight and then catches. GOOD bounces at once. Any
            // other result releases the ball to physics.
            if (currentStep >= .98f && !_destinyDecided)
            {
                if (currentParada == PARADA.PERFECT)
                {
                    particles.transform.position = ball.position;
                    // WaitForSeconds counts scaled time, so the unscaled remainder is scaled back.
                    StartCoroutine(SimulateHandCatch(GetRemainingTime() * Time.timeScale));
                }
                else if (currentParada == PARADA.GOOD)
                {
                    particles.transform.position = ball.position;
                    particles.Play();
                    // SimulateBounce runs synchronously up to its first yield, so _shooting is
                    // already false on return.
                    StartCoroutine(SimulateBounce());
                }
                else
                {
                    ActivatePhysics();
                }

                _destinyDecided = true;
                if (onSimulationEnd != null)
                {
                    onSimulationEnd();
                }
            }
        }
        else if (_recording && (Time.time - recordTime) >= afterGoalTime)
        {
            // Only reached while not following the curve; the window is counted from recordTime.
            _recording = false;
            if (eventShootEnd != null)
            {
                eventShootEnd();
            }

            StopBall(true);
        }
    }

    internal void HideBall()
    {
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        // Kinematic state is left as it is; only motion, gravity and visibility change.
        _ballRenderer.HideBall();
    }

    internal void ShowBall()
    {
        // Gravity only moves the ball if it is not kinematic.
        rb.useGravity = true;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        _ballRenderer.ShowBall();
    }

    internal void HideTrail()
    {
        _ballRenderer.HideTrail();
    }

    internal void ShowTrail()
    {
        _ballRenderer.ShowTrail();
    }

    internal void BounceTo(Vector3 dir)
    {
        _shooting = false;
        rb.isKinematic = false;
        rb.useGravity = true;
        // Clearing motion first makes the new speed exactly dir times 10.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        rb.AddForce(dir * (velocity / 3), ForceMode.VelocityChange);
        rb.AddTorque(dir * (velocity / 3), ForceMode.VelocityChange);
        _recording = true;
        recordTime = Time.time;
    }

    IEnumerator FlyBallToPoint(Vector3 p0, Vector3 p1, float time)
    {
        // Waits one frame, then sets the transform directly each frame, moving linearly over time
        // seconds.
        yield return null;
        float lerp = 0;
        do
        {
            ball.position = Vector3.Lerp(p0, p1, lerp);

            lerp += Time.deltaTime / time;
            yield return null;
        } while (lerp < 1);
    }

    IEnumerator SimulateHandCatch(float flightTime)
    {
        yield return new WaitForSeconds(flightTime);


        // From here the keeper holds the ball, and the recording window ends the shot two seconds
        // later.
        _shooting = false;
        recordTime = Time.time;
        _recording = true;

        particles.Play();

        CollidedWithGKHands();
    }

    IEnumerator SimulateBounce()
    {
        _shooting = false;
        _recording = true;
        recordTime = Time.time;
        yield return null;
        Vector3 bouncedir;

        // Depends on GOAL_TARGET order: values up to TOP_LEFT mirror and triple the sideways speed
        // and push along +z; the others keep it and push along -z.
        if (currentShoot.GetTarget() <= GOAL_TARGET.TOP_LEFT)
        {
            bouncedir = new Vector3(-ballVelocity.x * 3, 0.7f, 0.5f);
        }
        else
        {
            bouncedir = new Vector3(ballVelocity.x, 0.7f, -0.5f);
        }

        BounceTo(bouncedir);
    }

    public void CollidedWithGKHands()
    {
        _shooting = false;
        ControlledByGK();
    }

    public void DebugCurve()
    {
        Debug.Log("Init Point: " + shot.GetPoint(0));
        Debug.Log("Point 1: " + shot.GetPoint(1));
        Debug.Log("Point 2: " + shot.GetPoint(2));
        Debug.Log("End Point: " + shot.GetPoint(3));
    }

    internal float GetBallVelocity()
    {
        // z of the normalized displacement, between -1 and 1.
        return ballVelocity.normalized.z;
    }

    internal void ControlledByGK()
    {
        rb.isKinematic = true;
        rb.useGravity = false;
        _gkControlled = true;
    }

    internal bool IsShooting()
    {
        return _shooting;
    }

    internal bool IsActive()
    {
        return _shooting || _recording;
    }

    public Vector3 PredictBallPosition()
    {
        if (currentStep < 1 && _shooting)
        {
            // While on the curve this is the fixed 95 percent point; otherwise it is the position
            // plus one second of velocity.
            return shot.GetCurvePoint(.95f);
        }

            return ball.position + rb.velocity;
    }

    /// <summary>
    /// At 1 or above this returns the full value; below 1 it is that fraction of it, so 0.5 gives
    /// half.
    /// </summary>
    public float GetDistanceToCurvePoint(float curvePoint)
    {
        if (curvePoint >= 1)
            return curveDistance;
        
        return curveDistance * curvePoint;
    }

    public float GetTimeToCurvePoint(float curvePoint)
    {
        if (curvePoint >= 1)
            return curveTime;
        
        // 0.25 of a 2 s flight gives 0.5 s.
        return curveTime * curvePoint;
    }

    private void ModifyCurveTime(float timeToAdd)
    {
        // Always counted from the original time, so a second save replaces the first adjustment
        // instead of adding to it.
        curveTime = _originalCurveTime + timeToAdd;
    }

    public EFFECT_TYPE GetCurrentEffect()
    {
        return shot.GetEffectType();
    }

    private void OnParada(PARADA type)
    {
        // A ready counter upgrades any reported save to PERFECT.
        if (_counterReady)
        {
            currentParada = PARADA.PERFECT;
        }
        else
        {
            currentParada = type;
        }

        // Both save kinds rescale the flight so the remaining real time equals the animation
        // length.
        if (currentParada == PARADA.GOOD || currentParada == PARADA.PERFECT)
        {
            float timeToAdd;
            if (currentParada == PARADA.PERFECT)
            {
                // E.g. 0.8 s left at step 0.6, time scale 1, and a 0.5 s animation takes
                // 0.3 / 0.4 = 0.75 s off the original curve time.
                timeToAdd = (gkAnimation.GetAnimationTime() - GetRemainingTime()) * Time.timeScale / (1 - currentStep);
            }
            else
            {
                timeToAdd = (gkAnimation.GetGoodAnimationTime() - GetRemainingTime()) * Time.timeScale / (1 - currentStep);
            }

            ModifyCurveTime(timeToAdd);
        }
        else if (currentParada == PARADA.TOO_LATE && currentShoot.GetTarget() < GOAL_TARGET.BOT_CENTER)
        {
            // Late saves on targets ordered before BOT_CENTER add the magic-flight height offset
            // in FixedUpdate.
            _magicFlight = true;
            _magicFlightStep = 0;
        }
    }

    private void OnCounterReady()
    {
        _counterReady = true;
    }

    public void ActivateTimingFeedback()
    {
        _ballRenderer.ActivateTrailFeedback();
    }

    public void ActivateEscarchaFeedback()
    {
        _ballRenderer.ActivateEscarcha();
    }

    public void DeactivateEscarchaFeedback()
    {
        _ballRenderer.DeactivateEscarcha();
    }
}
