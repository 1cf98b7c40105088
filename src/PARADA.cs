// How a save was timed. Each *_WRONG value (a tap on the wrong column) sits 4 after its timing
// (PointsManager.EvaluateInput adds 4); the value is also the keeper Animator's "Mode".
public enum PARADA
{
    TOO_SOON,
    GOOD,
    PERFECT,
    TOO_LATE,
    TOO_SOON_WRONG,
    GOOD_WRONG,
    PERFECT_WRONG,
    TOO_LATE_WRONG
}
