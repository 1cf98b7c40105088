// The nine goal zones, in rows of three from the bottom, each row left to right. Zones start at 1:
// LevelManager.ValidTarget compares columns by value % 3 and indexes targets[(zone - 1) * 3 + type].
public enum GOAL_TARGET
{
    BOT_LEFT = 1,
    BOT_CENTER,
    BOT_RIGHT,
    MID_LEFT,
    MID_CENTER,
    MID_RIGHT,
    TOP_LEFT,
    TOP_CENTER,
    TOP_RIGHT
}
