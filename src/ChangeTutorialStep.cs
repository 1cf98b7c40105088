/*
 * Tutorial step that shows a conversation panel on the tutorial canvas when the match reaches the
 * INICIO scene and removes it when a cinematic match event ends. SubscribeToEvents wires the three
 * handlers and DeactivateStep removes them all, so unless the data is alwaysActive the step shows
 * once and then stops listening.
 */
using UnityEngine;

public class ChangeTutorialStep : DefaultTutorialStep
{
    public ChangeTutorialStep(TutorialStep data) : base(data)
    {
        _data = data;
        _activated = _completed = false;
    }

    public override void SubscribeToEvents()
    {
        MatchSimulation.onMatchScene += ShowStep;
        TutorialManager.onTutorialDisabled += DeactivateStep;
        CinematicManager.onMatchEventEnded += ContinueTutorial;
    }

    private void ShowStep(MATCH_SCENE scene)
    {
        if (scene == MATCH_SCENE.INICIO)
        {
            ShowStep();
        }
    }

    public override void ShowStep()
    {
        // The IsActive guard keeps repeated INICIO notifications from spawning a second panel;
        // base.ShowStep still runs either way.
        if (!IsActive())
        {
            _activated = true;
            instantiatedPrefab = GameObject.Instantiate(_data.prefabToInstantiate, GameObject.Find("TutorialCanvas").transform);
            instantiatedPrefab.GetComponent<TutorialConversationPanel>().SetText(_data.localizationKey);
        }
        base.ShowStep();
    }

    public void DeactivateStep()
    {
        MatchSimulation.onMatchScene -= ShowStep;
        CinematicManager.onMatchEventEnded -= ContinueTutorial;
        TutorialManager.onTutorialDisabled -= DeactivateStep;
    }

    public override void ContinueTutorial()
    {
        if (_activated)
        {
            _activated = false;
            GameObject.Destroy(instantiatedPrefab);

            if (!_data.alwaysActive)
                DeactivateStep();
        }
    }
}
