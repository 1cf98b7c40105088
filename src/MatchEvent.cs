/*
 * A scheduled match moment that is either a scripted opponent goal or a plain match scene. Playing
 * it passes the event itself to onPlayScene, and its mode tells the simulation which of the two it
 * is.
 */
using System;
using UnityEngine;

[Serializable]
public class MatchEvent : IEvent
{
    public int minute;
    public MATCH_SCENE scene;

    public bool isOpponentGoal;
    public TEAM_SCENE opponentGoal;

    public static Action<MatchEvent> onPlayScene;

    public int Minute { get => minute; set => minute = value; }

    public void PlayEvent()
    {
        if (onPlayScene != null)
            onPlayScene(this);
    }

    public SCENE_MODE GetEventMode()
    {
        if (isOpponentGoal)
            return SCENE_MODE.OPPONENT_GOAL;

        return SCENE_MODE.MATCH_EVENT;
    }
}
