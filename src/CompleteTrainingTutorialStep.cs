/*
 * Tutorial step that pauses the game and shows a panel each time the training points bar finishes
 * filling, then resumes on TutorialManager's continue event. currentActivations counts the
 * showings; once it reaches maxActivations, and the data is not alwaysActive, the step
 * unsubscribes and marks itself completed.
 */
using UnityEngine;

public class CompleteTrainingTutorialStep : DefaultTutorialStep
{
    private int currentActivations;
    private int _steps;

    public CompleteTrainingTutorialStep(TutorialStep data) : base(data)
    {
        _steps = 2;
        currentActivations = 0;
        _data = data;
        _activated = _completed = false;
    }

    public override void ContinueTutorial()
    {
        if (_activated)
        {
            Time.timeScale = 1;
            _activated = false;
            instantiatedPrefab.GetComponent<TutorialConversationPanel>().DestroyPanel();

            // Example: with maxActivations 2, the first continue keeps listening (count 1) and the
            // second unsubscribes (count 2).
            if (!_data.alwaysActive && (currentActivations >= _data.maxActivations))
                DeactivateStep();
        }
    }

    public override void ResetActivations()
    {
        currentActivations = 0;

        // A showing panel means the handlers are still subscribed, so in that case subscribing
        // again is skipped.
        if (!_activated)
        {
            SubscribeToEvents();
        }
        _activated = _completed = false;

    }

    public override void SubscribeToEvents()
    {
        TrainingPointsBar.onBarCompletedFilling += ShowStep;
        TutorialManager.onContinueTutorial += ContinueTutorial;
        TutorialManager.onTutorialDisabled += DeactivateStep;
    }

    private void ShowStep()
    {
        if (!IsActive())
        {
            _activated = true;
            // The game stays frozen until ContinueTutorial sets the time scale back to 1.
            Time.timeScale = 0;
            instantiatedPrefab = GameObject.Instantiate(_data.prefabToInstantiate, GameObject.Find("TutorialCanvas").transform);
            instantiatedPrefab.GetComponent<TutorialConversationPanel>().SetText(_data.localizationKey);

            currentActivations++;
        }
    }

    private void DeactivateStep()
    {
        _activated = false;
        _completed = true;
        TrainingPointsBar.onBarCompletedFilling -= ShowStep;
        TutorialManager.onContinueTutorial -= ContinueTutorial;
        TutorialManager.onTutorialDisabled -= DeactivateStep;
    }
}
