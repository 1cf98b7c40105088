// What a daily mission counts. The names form the keys "MISSIONS_TYPE.<name>" and the values index
// DailyManager.iconosMisiones, so add new types at the end.
public enum MISSIONS_TYPE
{
    SAVES,      // saves (GOOD or PERFECT) in any level, from PointsManager.onParada
    STARS,      // stars won at the end of a level, from LevelManager.onCalculateStars
    OPEN_BAGS   // bags opened, from AbrirBolsa.onOpenBag
}
