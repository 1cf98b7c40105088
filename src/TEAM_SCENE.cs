// Goal cinematics, indexes of CinematicManager.prefabsTeamEvents (own goals) and
// prefabsOpponentGoals (scripted opponent goals); NONE plays none.
public enum TEAM_SCENE
{
    GOL_JUGADA,
    GOL_CABEZA,
    GOL_FALTA,
    NONE
}
