/*
 * Drives the goalkeeper's animator from the shot and save-grade events. Each new shot from
 * LevelManager re-arms it: the tap flag is cleared, the ball is marked moving, the perfect-save
 * clip length is sampled, and the pose is reset a frame later. When PointsManager grades the save,
 * OnParada sets the animator mode and either plays the dive, after waiting for a tap, or plays the
 * no-input animation. The dive's speed and target depend on the grade. Other components can swap
 * in another animator controller, restore the original later, and query save durations for timing.
 */
using System;
using UnityEngine;
using System.Collections;

public class GKAnimationManager : MonoBehaviour
{
    public Animator myAnim;
    public Animator _perfectSaveAnimator;
    public Animator _goodSaveAnimator;

    public ShootManager shoot;

    public PointsManager pointsManager;
    private Transform _ball;
    private Transform _character;
    public static Action<PARADA> onActivateJump;
    public static Action onNoInput;

    private float perfectSaveTime;
    private float totalShootTime;
    private PARADA _currentParada;
    private Vector3 _beginPos;
    private GOAL_TARGET currentTarget;
    private TARGET_TYPE currentTargetType;
    public bool automaticJump;
    private bool _ballMoving;
    private bool _targetSet;
    int tappedTarget;

    private RuntimeAnimatorController runTimeAnim;
    private bool overriding;
    private bool reset;
    void Awake()
    {
        // OverrideAnimator repositions the first child and ResetPosition zeroes it; runTimeAnim
        // keeps the original controller for RestoreAnimation.
        _character = transform.GetChild(0);
        if (pointsManager == null)
        {
            // Falls back to a scene lookup by name when no reference is assigned in the inspector.
            pointsManager = GameObject.Find("PointsManager").GetComponent<PointsManager>();
        }
        runTimeAnim = myAnim.runtimeAnimatorController;
        _ball = shoot.ball;
        _beginPos = transform.position;
    }
    void OnEnable()
    {
        LevelManager.onNextShoot += OnShootCalculated;
        ShootManager.eventShootEnd += OnShootEnd;
        ShootManager.onSimulationEnd += ResetAnimationSpeed;
        InputManager.onInputReceived += OnInputReceived;
        PointsManager.onParada += OnParada;
        PointsManager.onCounterReady += ActivateCounterAnimation;
        PointsManager.onTooLateEnter += OnTooLate;
    }
    void OnDisable()
    {
        LevelManager.onNextShoot -= OnShootCalculated;
        ShootManager.eventShootEnd -= OnShootEnd;
        ShootManager.onSimulationEnd -= ResetAnimationSpeed;
        InputManager.onInputReceived -= OnInputReceived;
        PointsManager.onParada -= OnParada;
        PointsManager.onCounterReady -= ActivateCounterAnimation;
        PointsManager.onTooLateEnter -= OnTooLate;
    }

    public void ActivateJump()
    {
        // Ignored once the shot has ended or the no-input animation has played.
        if (!_ballMoving) return;
        StartCoroutine(WaitForInput());
        if (onActivateJump != null)
            onActivateJump(_currentParada);
    }

    IEnumerator WaitForInput()
    {
        // The dive waits for a tap on this shot; OnShootCalculated clears _targetSet at each new
        // shot.
        yield return new WaitUntil(() => _targetSet);

        if (_currentParada == PARADA.GOOD)
        {
            // GOOD: speed is PointsManager's time percentage scaled by the time scale, and the
            // keeper dives to the shot's real target.
            myAnim.speed = pointsManager.GetTimePercentage() * Time.timeScale;
            myAnim.SetFloat("GoalTarget", (float)currentTarget);
        }
        else if (_currentParada == PARADA.PERFECT)
        {
            if (currentTarget == GOAL_TARGET.MID_RIGHT || currentTarget == GOAL_TARGET.MID_LEFT)
            {
                // PERFECT adds speed without scaling by the time scale: +0.25 for the middle-side
                // targets and +0.15 for the others, so a 0.8 percentage gives 1.05 or 0.95.
                myAnim.speed = pointsManager.GetTimePercentage() + 0.25f;
            }
            else
            {
                myAnim.speed = pointsManager.GetTimePercentage() + 0.15f;
            }
            myAnim.SetFloat("GoalTarget", (float)currentTarget);
        }
        else
        {
            // Other grades dive at twice the time scale toward the zone the player tapped rather
            // than the shot's target.
            myAnim.speed = 2 * Time.timeScale;
            myAnim.SetFloat("GoalTarget", tappedTarget);
        }
        myAnim.SetFloat("Distance", (float)currentTargetType);
        myAnim.SetTrigger("Save");
        // Stops this shot's dive handling until the next shot re-arms it.
        _ballMoving = false;
    }

    public void ActivateNoInputAnimation()
    {
        _ballMoving = false;
        myAnim.SetFloat("GoalTarget", (float)currentTarget);
        myAnim.SetTrigger("NoInput");
        if (onNoInput != null)
            onNoInput();
    }

    private void OnInputReceived(GOAL_TARGET target)
    {
        tappedTarget = (int)target;
        _targetSet = true;
    }

    private void OnParada(PARADA paradaType)
    {
        _currentParada = paradaType;
        // Mode 3 replaces the grade whenever a counter-attack is ready; the TOO_LATE grades skip
        // the dive and play the no-input animation.
        if (!pointsManager.IsCounterAttackReady())
        {
            myAnim.SetInteger("Mode", (int)paradaType);
        }
        else
        {
            myAnim.SetInteger("Mode", 3);
        }

        if (_currentParada != PARADA.TOO_LATE && _currentParada != PARADA.TOO_LATE_WRONG)
            ActivateJump();
        else
            ActivateNoInputAnimation();

    }

    /// <summary>
    /// Copies target and distance into the perfect and good animators as well, so their clip
    /// lengths follow this shot. The main animator gets the target here only with automaticJump;
    /// otherwise it gets it when the dive starts.
    /// </summary>
    public void SetTarget(int target, int distance)
    {
        _perfectSaveAnimator.SetFloat("GoalTarget", (float)target);
        _perfectSaveAnimator.SetFloat("Distance", (float)distance);
        _goodSaveAnimator.SetFloat("GoalTarget", (float)target);
        _goodSaveAnimator.SetFloat("Distance", (float)distance);
        currentTarget = (GOAL_TARGET)target;
        currentTargetType = (TARGET_TYPE)distance;
        myAnim.SetFloat("Distance", (float)distance);

        if (automaticJump)
        {
            myAnim.SetFloat("GoalTarget", (float)target);
        }
    }

    /// <summary>
    /// Plays the no-input animation, then hands TOO_LATE to PointsManager.CallEvent.
    /// </summary>
    private void OnTooLate()
    {
        ActivateNoInputAnimation();
        PointsManager.CallEvent(PARADA.TOO_LATE);
    }
    public float GetSaveTime()
    {
        return perfectSaveTime;
    }

    /// <summary>
    /// Waits one frame, then clears pending triggers so a leftover Save, NoInput or CounterAttack
    /// cannot fire after Reset. Both transforms and the animator speed then return to their
    /// starting values.
    /// </summary>
    internal IEnumerator ResetPosition()
    {
        yield return null;
        myAnim.ResetTrigger("NoInput");
        myAnim.ResetTrigger("Save");
        myAnim.ResetTrigger("CounterAttack");
        myAnim.SetTrigger("Reset");
        transform.position = _beginPos;
        _character.localPosition = Vector3.zero;
        transform.rotation = Quaternion.identity;
        _character.localRotation = Quaternion.identity;
        myAnim.speed = 1;
    }

    private void OnShootCalculated()
    {
        _targetSet = false;
        _ballMoving = true;
        // Read from the perfect animator's current state at shot start; GetSaveTime returns it and
        // the camera's slow motion waits that long.
        perfectSaveTime = _perfectSaveAnimator.GetCurrentAnimatorStateInfo(0).length;
        StartCoroutine(ResetPosition());
    }

    internal void ActivateCounterAnimation()
    {
        myAnim.SetTrigger("CounterAttack");
    }

    private void OnShootEnd()
    {
        myAnim.ResetTrigger("NoInput");
        _ballMoving = false;
    }

    public void SwitchAutomaticJump()
    {
        automaticJump = !automaticJump;
    }

    /// <summary>
    /// The first override arms reset and a nested one clears it. With override, override, restore,
    /// restore, the first restore only re-arms reset and the second brings back the original
    /// controller.
    /// </summary>
    public void OverrideAnimator(Animator anim)
    {
        myAnim.runtimeAnimatorController = anim.runtimeAnimatorController;
        _character.position = anim.transform.position;
        _character.rotation = anim.transform.rotation;
        myAnim.speed = 1;
        if (!overriding)
        {
            overriding = true;
            reset = true;
        }
        else
        {
            reset = false;
        }
    }

    private void ResetAnimationSpeed()
    {
        // Matches the animator speed to the time scale when the simulation ends.
        myAnim.speed = Time.timeScale;
    }

    public void RestoreAnimation()
    {
        if (reset)
        {
            myAnim.runtimeAnimatorController = runTimeAnim;
            StartCoroutine(ResetPosition());
            overriding = false;
        }
        else
        {
            reset = true;
        }
    }

    /// <summary>
    /// Real duration of the perfect save: clip length / (animator speed × timeScale); for example,
    /// 1.2 s at speed 1.5 and timeScale 0.4 gives 2 s.
    /// </summary>
    internal float GetAnimationTime()
    {
        return GetSaveTime() / (myAnim.speed * Time.timeScale);
    }
    /// <summary>
    /// The same formula applied to the good-save clip.
    /// </summary>
    internal float GetGoodAnimationTime()
    {
        return _goodSaveAnimator.GetCurrentAnimatorStateInfo(0).length / (myAnim.speed * Time.timeScale);
    }
}
