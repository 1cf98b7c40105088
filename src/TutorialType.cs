// The moment a level's tutorial step waits for. Serialized by name in the TutorialData assets;
// the order follows TutorialManager's switch. ON_FAIL_SAVE has no step class.
public enum TutorialType
{
    PERFECT_SAVE,
    ON_ENTRY_SCENE,
    ON_OPPONENT_SHOOT,
    ON_FAIL_SAVE,
    ON_POINTS_FILLING,
    ON_COMPLETE_POINTS,
    SHOW_GRID,
    ON_PERFECT_SCORE,
    ON_COMPLETE_TRAINING,
    ON_POWERUP_MATCH,
    ON_ENEMY_GOAL,
    ON_CHANGE_SCENE,
    ON_MATCH_EVENT
}
