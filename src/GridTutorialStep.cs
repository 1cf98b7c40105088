// Shown as the ball is kicked, over the goal split in the zones the player taps.
public class GridTutorialStep : DefaultTutorialStep
{
    public GridTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        ShootManager.eventShootBegin += OpenPanel;
    }

    protected override void EndStep()
    {
        base.EndStep();
        ShootManager.eventShootBegin -= OpenPanel;
    }
}
