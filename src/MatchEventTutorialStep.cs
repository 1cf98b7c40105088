// Shown when a match cinematic starts; INICIO (the keeper coming on) is ChangeTutorialStep's.
public class MatchEventTutorialStep : DefaultTutorialStep
{
    public MatchEventTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        MatchSimulation.onMatchScene += OnMatchScene;
    }

    protected override void EndStep()
    {
        base.EndStep();
        MatchSimulation.onMatchScene -= OnMatchScene;
    }

    private void OnMatchScene(MATCH_SCENE scene)
    {
        if (scene != MATCH_SCENE.INICIO)
        {
            OpenPanel();
        }
    }
}
