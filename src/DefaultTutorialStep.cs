using System;
using UnityEngine;

/// <summary>
/// Base of the level tutorial steps. A step waits for its moment (the event a subclass subscribes
/// to OpenPanel), then stops the game and shows its panel until the player taps or presses the
/// panel's button. It ends after maxActivations showings unless alwaysActive.
/// </summary>
public class DefaultTutorialStep : ITutorialStep
{
    public static Action onStepShow;

    protected TutorialStep _data;
    protected bool _activated, _completed;
    protected GameObject instantiatedPrefab;
    protected int _activations;
    private int _shownFrame;

    public DefaultTutorialStep(TutorialStep data)
    {
        _data = data;
    }

    public virtual void SubscribeToEvents()
    {
        TutorialManager.onContinueTutorial += ContinueTutorial;
        TutorialManager.onUserTappedScreen += OnTap;
        TutorialManager.onTutorialDisabled += EndStep;
    }

    public virtual void ResetActivations()
    {
        _activations = 0;
        if (_completed)
        {
            SubscribeToEvents();
        }
        _activated = _completed = false;
    }

    // Raised once the panel is up, so CinematicManager lifts its black fade.
    public virtual void ShowStep()
    {
        if (onStepShow != null)
        {
            onStepShow();
        }
    }

    public virtual void ContinueTutorial()
    {
        if (CanContinue())
        {
            _activated = false;
            Time.timeScale = 1;
            instantiatedPrefab.GetComponent<TutorialConversationPanel>().DestroyPanel();

            if (!_data.alwaysActive && _activations >= _data.maxActivations)
                EndStep();
        }
    }

    public virtual bool IsActive()
    {
        return _activated;
    }

    public TutorialType GetStepType()
    {
        return _data.type;
    }

    protected void OpenPanel()
    {
        if (_activated || _completed)
            return;

        _activated = true;
        _activations++;
        _shownFrame = Time.frameCount;
        Time.timeScale = 0;
        instantiatedPrefab = GameObject.Instantiate(_data.prefabToInstantiate, GameObject.Find("TutorialCanvas").transform);
        instantiatedPrefab.GetComponent<TutorialConversationPanel>().SetText(_data.localizationKey);
        ShowStep();
    }

    protected bool CanContinue()
    {
        return _activated;
    }

    // A tap in the frame that opened the panel does not close it too.
    private void OnTap()
    {
        if (Time.frameCount != _shownFrame)
            ContinueTutorial();
    }

    // Subclasses drop their own event here as well.
    protected virtual void EndStep()
    {
        _activated = false;
        _completed = true;
        TutorialManager.onContinueTutorial -= ContinueTutorial;
        TutorialManager.onUserTappedScreen -= OnTap;
        TutorialManager.onTutorialDisabled -= EndStep;
    }
}
