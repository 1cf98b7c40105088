// Shown when the match power-up panel opens.
public class PowerUpsMatchTutorialStep : DefaultTutorialStep
{
    public PowerUpsMatchTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        // Every match power-up event while subscribed opens the panel; EndStep removes this same
        // handler.
        PowerUpsManager.onPowerUpsMatch += OpenPanel;
    }

    protected override void EndStep()
    {
        base.EndStep();
        PowerUpsManager.onPowerUpsMatch -= OpenPanel;
    }
}
