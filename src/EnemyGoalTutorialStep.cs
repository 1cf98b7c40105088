// Shown when the opponent scores.
public class EnemyGoalTutorialStep : DefaultTutorialStep
{
    public EnemyGoalTutorialStep(TutorialStep data) : base(data)
    {
    }

    public override void SubscribeToEvents()
    {
        base.SubscribeToEvents();
        // OpenPanel runs on every enemy goal between subscribing and EndStep, which removes this
        // same handler.
        LevelUIController.onEnemyGoal += OpenPanel;
    }

    protected override void EndStep()
    {
        base.EndStep();
        LevelUIController.onEnemyGoal -= OpenPanel;
    }
}
