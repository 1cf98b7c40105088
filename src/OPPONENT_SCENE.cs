// Cinematics before an opponent shot, indexes of CinematicManager.prefabsOpponentEvents; NONE plays
// none.
public enum OPPONENT_SCENE
{
    ATAQUE,
    CORNER,
    FALTA,
    NONE
}
