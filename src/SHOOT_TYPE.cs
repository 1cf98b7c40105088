// Match shot kinds. The tutorial shots must stay at 9..13: LevelManager.MatchShoot plays them with
// the animations of 0..4 and the debug dropdown skips them.
public enum SHOOT_TYPE
{
    CABEZA,
    COLOCADO_DER,
    COLOCADO_IZQ,
    FUERA_AREA,
    INTERIOR_DER,
    INTERIOR_IZQ,
    PENALTI,
    REMATE,
    CHILENA,
    FALTA_DER_TUT,
    FALTA_IZQ_TUT,
    CABEZA_TUT,
    REMATE_TUT,
    VOLEA_TUT,
    BICICLETA,
    CAÑO,
    TACON,
    FALTA_MESSI,
    PENALTI_SUDOR,
    ENTRENADOR_PORTERO
}
