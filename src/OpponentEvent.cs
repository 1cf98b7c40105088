/*
 * A scheduled opponent shot with its minute, shot timing, shot type and scene. Playing it passes
 * the event itself to onPlayScene, and its mode is always OPPONENT_EVENT.
 */
using System;
using UnityEngine;

[Serializable]
public class OpponentEvent : IEvent
{
    public int minute;
    public float shootTime;
    public SHOOT_TYPE shootType;
    public OPPONENT_SCENE scene;

    public static Action<OpponentEvent> onPlayScene;

    public int Minute { get => minute; set => minute = value; }

    public void PlayEvent() {
        if (onPlayScene != null)
            onPlayScene(this);
    }

    public SCENE_MODE GetEventMode()
    {
        return SCENE_MODE.OPPONENT_EVENT;
    }
}
