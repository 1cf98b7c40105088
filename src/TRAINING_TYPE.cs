// Which shots a randomized training draws (TrainingShoot).
public enum TRAINING_TYPE
{
    FALTAS,
    FUERA_AREA,
    PENALTIS,
    WHATEVER
}
