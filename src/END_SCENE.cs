// End cinematics, indexes of CinematicManager.prefabsEndScenes; NONE plays none.
public enum END_SCENE
{
    MATCH_WIN,
    MATCH_LOSE,
    TRAINING_WIN,
    TRAINING_NORMAL,
    TRAINING_FAIL,
    NONE
}
