// What a daily mission pays. The values index DailyManager.recompensaSprites.
public enum REWARD_TYPE
{
    COINS,
    ENERGY,
    POWER_UP
}
