using System;
using UnityEngine;

/// <summary>
/// Animation events of the shot-animation and cinematic prefabs (put it beside their Animator).
/// A shot's run-up slows the game and opens the in-shot power-up panel until the kick, while the
/// power-ups can still change the shot; a goal cinematic raises onGoal as the ball goes in; a
/// cinematic's last frame ends it, as a tap does.
/// </summary>
public class ActivateSlowMo : MonoBehaviour
{
    public static Action onGoal;

    public void SlowDown()
    {
        SlowMotionController.Instance.Decelerate();
    }

    public void SpeedUp()
    {
        SlowMotionController.Instance.Acelerate();
    }

    public void Goal()
    {
        onGoal?.Invoke();
    }

    public void EndCinematic()
    {
        MatchSimulation.CallEndAnimationEvent();
    }
}
