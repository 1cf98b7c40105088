// Neutral match cinematics, indexes of CinematicManager.prefabsMatchScenes; NONE plays none.
// INICIO must stay 0: it brings the keeper on from the bench (LevelInfo.EsTitular, ChangeTutorialStep).
public enum MATCH_SCENE
{
    INICIO,
    DESCANSO,
    NONE
}
