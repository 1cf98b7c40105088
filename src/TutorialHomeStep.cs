// The Home tutorial steps a TutorialHomeStepSubscriber waits for (set on each tutorial prefab).
public enum TutorialHomeStep
{
    DAILY_REWARD,
    WORLD_SELECTION,
    LEVEL_SELECTION,
    OPEN_BAG_PANEL,
    PLAY_LEVEL,
    OPEN_BRONZE_BAG,
    OPEN_LOCKER_ROOM,
    EQUIP_GEAR,
    SAVE_GEAR,
    ACTIVATE_POWERUP,
    CLICK_STATS
}
