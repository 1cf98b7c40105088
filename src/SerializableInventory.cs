/*
 * Copies an Inventory's four power-up and four bag counts into public arrays that can be
 * serialized, and rebuilds an Inventory from them.
 */
using System;

[Serializable]
public class SerializableInventory {
    public ProtectedInt[] powerUps;
    public ProtectedInt[] bags;

    /// <summary>
    /// Reads indices 0 to 3 of each kind from the source inventory.
    /// </summary>
    public SerializableInventory(Inventory inv)
    {
        powerUps = new ProtectedInt[4];
        for(int i = 0; i < 4; i++)
        {
            powerUps[i] = inv.GetPowerUp(i);
        }
        bags = new ProtectedInt[4];
        for(int i = 0; i < 4; i++)
        {
            bags[i] = inv.GetBags(i);
        }
    }

    public Inventory ToInventory()
    {
        return new Inventory(this);
    }

    public override string ToString()
    {
        return ToInventory().ToString();
    }
}
