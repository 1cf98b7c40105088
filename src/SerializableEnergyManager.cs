/*
 * Copies an EnergyManager's energy, cap and recharge start into plain fields for saving, and
 * ToEnergyManager rebuilds a manager from them.
 */
using System;

[Serializable]
public class SerializableEnergyManager
{
    public int energy;
    public int maxEnergy;
    // Ticks of the time the current point started recharging.
    public long rechargeStart;

    public SerializableEnergyManager(EnergyManager manager)
    {
        energy = manager.GetEnergy();
        maxEnergy = manager.GetMaxEnergy();
        // Only ticks are kept, so the rebuilt DateTime has Kind Unspecified.
        rechargeStart = manager.GetRechargeStart().Ticks;
    }

    public EnergyManager ToEnergyManager()
    {
        return new EnergyManager(energy, maxEnergy, new DateTime(rechargeStart));
    }
}
