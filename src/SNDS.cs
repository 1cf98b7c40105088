// Indexes of LevelManager.inGameSFX's clips. The two comment clips are drawn as a range, and the
// three glove sounds follow STAR_LEVEL_REWARD (PlayGuanteSound adds 0..2).
public enum SNDS
{
    PATEO,
    GOLEQUIPO,
    GOLRIVAL,
    VICTORY,
    VICTORY_ENTRENAMIENTO,
    ARBITRO,
    ESTADIO,
    COMENTARIO_PARADA_1,
    COMENTARIO_PARADA_2,
    PARADA,
    PARADA_INCREIBLE,
    FALLO,
    ROJA,
    STAR_LEVEL_REWARD,
    DRUM = STAR_LEVEL_REWARD + 3
}
