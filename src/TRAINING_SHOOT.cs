// Training shooter's kicks, indexes of TrainingShooter.shootReferences and its Animator's
// "ShootType". TrainingShoot draws FUERA_AREA from 0..4, FALTAS from 6..12 and any from 0..11.
public enum TRAINING_SHOOT
{
    CR7,
    ROBERTO_CARLOS,
    ROBERTO_CARLOS_2,
    TIRO_FUERTE,
    FALTA_MESSI,
    PENALTI_PARADA,
    INTERIOR_DCHA,
    INTERIOR_IZQ,
    INTERIOR_2,
    INTERIOR_FUERTE_IZQ,
    INTERIOR_FUERTE_DCHA,
    EMPEINE_FUERTE_IZQ,
    EMPEINE_FUERTE_DER
}
