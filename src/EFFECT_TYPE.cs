// Spin of a shot, in the case order of ShotCurve and BallPhysics. ShootInfo draws 0..6 for any
// spin, 0..4 for INTERIOR_2.
public enum EFFECT_TYPE
{
    CURVE,
    DRIVEN,
    TOPSPIN,
    ROBERTOCARLOS,
    TRIVELA,
    KNUCKLE,
    NONE
}
