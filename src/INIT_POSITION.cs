// Shot start spots, indexes of LevelManager.initPositions: rows FAR, MID, CLOSE, each left to right
// (ShootInfo draws FAR from 0..2, MID from 3..5 and penalties from 6..8).
public enum INIT_POSITION
{
    FAR_LEFT,
    FAR_CENTER,
    FAR_RIGHT,
    MID_LEFT,
    MID_CENTER,
    MID_RIGHT,
    CLOSE_LEFT,
    CLOSE_CENTER,
    CLOSE_RIGHT
}
