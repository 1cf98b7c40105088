/*
 * Turns taps during a shot into goal-target events. Input is enabled when a shot begins and
 * disabled when it ends or the no-input animation fires, except in the perfect-timing tutorial,
 * where only SetEnabled changes it. Update raycasts the tap from inputCamera against inputLayer
 * and publishes the hit InputTarget's zone through onInputReceived. It then moves a particle burst
 * to the hit point and plays it.
 */
using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public Camera inputCamera;
    public LayerMask inputLayer;
    private bool _enabled;
    public static Action<GOAL_TARGET> onInputReceived;
    public ParticleSystem inputFeedback;

    void Awake()
    {
        _enabled = false;
    }

    void OnEnable()
    {
        ShootManager.eventShootBegin += OnShootBegin;
        ShootManager.eventShootEnd += OnShootEnd;
        GKAnimationManager.onNoInput += OnShootEnd;
    }

    void OnDisable()
    {
        ShootManager.eventShootBegin -= OnShootBegin;
        ShootManager.eventShootEnd -= OnShootEnd;
        GKAnimationManager.onNoInput -= OnShootEnd;
    }


    void Update()
    {
        // A paused game (timeScale 0) ignores taps, and only the frame the button goes down
        // counts, so holding it does not repeat.
        if (_enabled && Time.timeScale > 0 && Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = inputCamera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 5f, inputLayer))
            {
                InputTarget target = hit.transform.GetComponent<InputTarget>();
                if (target != null)
                {
                    if (onInputReceived != null)
                        onInputReceived(target.target);

                    ActivateInputFeedback(hit.point);
                }
            }
        }
    }

    /// <summary>
    /// Raises the event for the given target even without a hit; the raycast afterwards only places
    /// the feedback.
    /// </summary>
    public void EvaluateTarget(GOAL_TARGET target)
    {
        if (onInputReceived != null)
            onInputReceived(target);

        RaycastHit hit;
        Ray ray = inputCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit, 5f, inputLayer))
        {
            ActivateInputFeedback(hit.point);
        }
    }

    public void SetEnabled(bool value)
    {
        _enabled = value;
    }

    private void OnShootBegin()
    {
        if (!TutorialManager.Instance.IsPerfectTimingTutorial())
            SetEnabled(true);
    }

    private void OnShootEnd()
    {
        if (!TutorialManager.Instance.IsPerfectTimingTutorial())
            SetEnabled(false);
    }

    private void ActivateInputFeedback(Vector3 inputWorldPos)
    {
        inputFeedback.transform.position = inputWorldPos;
        inputFeedback.Play();
    }
}
