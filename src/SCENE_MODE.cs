// What kind of event or cinematic is playing.
public enum SCENE_MODE
{
    OPPONENT_EVENT,
    TEAM_EVENT,
    MATCH_EVENT,
    OPPONENT_GOAL,
    ENTRY,
    END,
    COUNTER
}
