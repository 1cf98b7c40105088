// Shown after a perfect save.
public class PerfectScoreTutorialStep : DefaultTutorialStep
{
    public PerfectScoreTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        PointsManager.onParada += OnParada;
    }

    protected override void EndStep()
    {
        base.EndStep();
        // The handler is removed after base.EndStep, matching the single subscription.
        PointsManager.onParada -= OnParada;
    }

    private void OnParada(PARADA parada)
    {
        // Other save grades are ignored, so only a perfect save opens the panel while subscribed.
        if (parada == PARADA.PERFECT)
        {
            OpenPanel();
        }
    }
}
