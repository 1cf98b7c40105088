// Entry cinematics, indexes of CinematicManager.prefabsEntryScenes; NONE plays none.
public enum ENTRY_SCENE
{
    MATCH,
    TRAINING,
    NONE
}
