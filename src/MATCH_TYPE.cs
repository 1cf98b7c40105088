// Which gameplay scene a level loads (LevelSelectUIController.LoadSelectedLevel).
public enum MATCH_TYPE
{
    TRAINING,
    MATCH_DAY,
    MATCH_NIGHT
}
