// Shown when the entry cinematic ends, before play starts.
public class EntryTutorialStep : DefaultTutorialStep
{
    public EntryTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        CinematicManager.onEntryEventEnded += OpenPanel;
    }

    protected override void EndStep()
    {
        base.EndStep();
        CinematicManager.onEntryEventEnded -= OpenPanel;
    }
}
