/*
 * A scheduled team goal with its minute and scene. Playing it passes the event itself to
 * onPlayScene, and its mode is always TEAM_EVENT.
 */
using System;
using UnityEngine;

[Serializable]
public class TeamEvent : IEvent
{
     public int minute;
     public TEAM_SCENE scene;

     public static Action<TeamEvent> onPlayScene;

    public int Minute { get => minute; set => minute = value; }

    public void PlayEvent()
    {
        if (onPlayScene != null)
            onPlayScene(this);
    }

    public SCENE_MODE GetEventMode()
    {
        return SCENE_MODE.TEAM_EVENT;
    }
}
