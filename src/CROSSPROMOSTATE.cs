// State of the cross-promotion fetch. CrossPromotionPanel treats values up to FETCHED as pending or
// ready, so FETCHING and FETCHED must stay first.
public enum CROSSPROMOSTATE
{
    FETCHING = 0,
    FETCHED = 1,
    NOT_ENABLED,
    NOT_FOUND,
    SHOWED
}
