using UnityEngine;

/// <summary>
/// The perfect-save lesson. While it lasts, InputManager leaves input to it
/// (TutorialManager.IsPerfectTimingTutorial), so early taps do nothing. When the ball enters the
/// perfect window the game stops, input turns on and the panel shows; the tap that closes the panel
/// is the save, aimed at the shot's target. Input turns off again when the shot ends.
/// </summary>
public class PerfectTutorialStep : DefaultTutorialStep
{
    private InputManager _input;

    public PerfectTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        PointsManager.onPerfectEnter += OnPerfectEnter;
        ShootManager.eventShootEnd += InputOff;
        GKAnimationManager.onNoInput += InputOff;
    }

    // Active for as long as the step lasts, not only while its panel is up.
    public override bool IsActive()
    {
        return !_completed;
    }

    private void OnPerfectEnter()
    {
        _input = GameObject.FindObjectOfType<InputManager>();
        _input.SetEnabled(true);
        OpenPanel();
    }

    public override void ContinueTutorial()
    {
        if (CanContinue())
        {
            base.ContinueTutorial();
            _input.EvaluateTarget(GameObject.FindObjectOfType<LevelManager>().GetCurrentShoot().GetTarget());
        }
    }

    private void InputOff()
    {
        if (_input != null)
        {
            _input.SetEnabled(false);
        }
    }

    protected override void EndStep()
    {
        base.EndStep();
        PointsManager.onPerfectEnter -= OnPerfectEnter;
        ShootManager.eventShootEnd -= InputOff;
        GKAnimationManager.onNoInput -= InputOff;
    }
}
