using UnityEngine;

// Shown when saves start filling the motivation bar, which pulses while the panel is up.
public class PointsTutorialStep : DefaultTutorialStep
{
    private PointsManager _pointsManager;

    public PointsTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        BarraMotivacion.onBarFilled += ShowBar;
    }

    private void ShowBar()
    {
        if (!_activated && !_completed)
        {
            OpenPanel();
            // The pulse runs on unscaled time, so it plays while the game is stopped.
            _pointsManager = GameObject.FindObjectOfType<PointsManager>();
            _pointsManager.PlayHightlightBar();
        }
    }

    public override void ContinueTutorial()
    {
        if (CanContinue())
        {
            _pointsManager.StopHightlightBar();
            base.ContinueTutorial();
        }
    }

    protected override void EndStep()
    {
        base.EndStep();
        BarraMotivacion.onBarFilled -= ShowBar;
    }
}
