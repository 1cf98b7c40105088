// Shown as the next shot is set up, before the ball flies.
public class OpponentShootTutorialStep : DefaultTutorialStep
{
    public OpponentShootTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        LevelManager.onNextShoot += OpenPanel;
    }

    protected override void EndStep()
    {
        base.EndStep();
        LevelManager.onNextShoot -= OpenPanel;
    }
}
