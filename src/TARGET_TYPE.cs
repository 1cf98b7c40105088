// Distance class of a shot's end point; the offset inside each zone's three targets.
public enum TARGET_TYPE
{
    CLOSE,
    NORMAL,
    FAR
}
