// What TutorialManager asks of a step it builds.
public interface ITutorialStep
{
    void SubscribeToEvents();
    void ResetActivations();
    TutorialType GetStepType();
    bool IsActive();
}
