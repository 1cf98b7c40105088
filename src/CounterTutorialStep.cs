// Shown when the motivation bar is full and the counter-attack is ready.
public class CounterTutorialStep : DefaultTutorialStep
{
    public CounterTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        BarraMotivacion.onCounterReady += OpenPanel;
    }

    protected override void EndStep()
    {
        base.EndStep();
        BarraMotivacion.onCounterReady -= OpenPanel;
    }
}
