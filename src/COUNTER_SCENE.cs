// Counter-attack cinematics, indexes of CinematicManager.prefabsCounterAttacks. MatchSimulation
// draws 0..4, so NONE (a goal with no cinematic) is 4.
public enum COUNTER_SCENE
{
    IZQUIERDA,
    CENTRO,
    DERECHA,
    LARGO,
    NONE
}
