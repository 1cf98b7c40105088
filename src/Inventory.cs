using System;
using UnityEngine;

public class Inventory {
    /// <summary>
    /// Both arrays always hold 4 entries; the indexes follow the tables below.
    /// </summary>
    private ProtectedInt[] powerUps;

    // 0 es Premonicion
    // 1 es Quesito
    // 2 es PorDos
    // 3 es Escarcha
    
    private ProtectedInt[] bags;

    // 0 es Bronce
    // 1 es Plata
    // 2 es Oro
    // 3 es Legendario
    public static Action onAddedBag;
    public static Action onPowerUpChange;
    public Inventory() {
        powerUps = new ProtectedInt[4];
        for(int i = 0; i < 4; i++) {
            powerUps[i] = (ProtectedInt) 0;
        }
        bags = new ProtectedInt[4];
        for(int i = 0; i < 4; i++)
        {
            bags[i] = (ProtectedInt) 0;
        }
    }

    /// <summary>
    /// Copies the saved values; the saved arrays need at least 4 entries each.
    /// </summary>
    public Inventory(SerializableInventory inv)
    {
        powerUps = new ProtectedInt[4];
        for(int i = 0; i < 4; i++)
        {
            powerUps[i] = inv.powerUps[i];
        }
        bags = new ProtectedInt[4];
        for(int i = 0; i < 4; i++)
        {
            bags[i] = inv.bags[i];
        }
    }

    public override string ToString()
    {
        string s = "PowerUps";
        s += "\nPremonicion: " + powerUps[0];
        s += "\nQuesito: " + powerUps[1];
        s += "\nPorDos: " + powerUps[2];
        s += "\nEscarcha: " + powerUps[3];
        s +="\nBolsas\nBronce: " + bags[0];
        s += "\nPlata: " + bags[1];
        s += "\nOro: " + bags[2];
        s += "\nLegendario: " + bags[3];
        return s;
    }

    public string GetNameOfPowerUp(int index)
    {
        if (index == 0) return "Premonicion: ";
        else if (index == 1) return "Quesito: ";
        else if (index == 2) return "PorDos: ";
        else return "Escarcha: ";
    }
    
    
    /// <summary>
    /// Compares the power-up and bag counts; null only equals null.
    /// </summary>
    public static bool operator ==(Inventory x, Inventory y)
    {
        if (ReferenceEquals(x, y))
            return true;
        if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            return false;
        for(int i = 0; i < x.powerUps.Length; i++)
        {
            if(x.GetPowerUp(i) != y.GetPowerUp(i))
            {
                return false;
            }
        }
        for(int j = 0; j < x.bags.Length; j++)
        {
            if(x.GetBags(j) != y.GetBags(j))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks the same counts as ==, but with a fixed count of 4.
    /// </summary>
    public static bool operator !=(Inventory x, Inventory y) {
        if (ReferenceEquals(x, y))
            return false;
        if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            return true;
        for(int i = 0; i < 4; i++) {
            if(x.GetPowerUp(i) != y.GetPowerUp(i)) {
                return true;
            }
        }
        for(int i = 0; i < 4; i++) {
            if(x.GetBags(i) != y.GetBags(i)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the number of Premonicions
    /// </summary>
    public ProtectedInt GetPremonicion()
    {
        return powerUps[0];
    }

    /// <summary>
    /// Returns the number of Quesitos
    /// </summary>
    public ProtectedInt GetQuesito()
    {
        return powerUps[1];
    }

    /// <summary>
    /// Returns the number of PorDos
    /// </summary>
    public ProtectedInt GetPorDos()
    {
        return powerUps[2];
    }

    /// <summary>
    /// Returns the number of Escarcha
    /// </summary>
    public ProtectedInt GetEscarcha()
    {
        return powerUps[3];
    }

    /// <summary>
    /// Returns the number of any given Power Up
    /// </summary>
    public ProtectedInt GetPowerUp(int index)
    {
        return powerUps[index];
    }

    /// <summary>
    /// Returns the number of any given Bag
    /// </summary>
    public ProtectedInt GetBags(int index)
    {
        return bags[index];
    }

    /// <summary>
    /// Returns the number of bronce bags
    /// </summary>
    public ProtectedInt GetBronceBags()
    {
        return bags[0];
    }

    /// <summary>
    /// Returns the number of silver bags
    /// </summary>
    public ProtectedInt GetPlataBags()
    {
        return bags[1];
    }

    /// <summary>
    /// Returns the number of golden bags
    /// </summary>
    public ProtectedInt GetOroBags()
    {
        return bags[2];
    }
    
    /// <summary>
    /// Returns the number of legendary bags
    /// </summary>
    public ProtectedInt GetLegendarioBags()
    {
        return bags[3];
    }

    /// <summary>
    /// Returns a sum of all types of bags
    /// </summary>
    public ProtectedInt GetAllBags()
    {
        // E.g. bags of 1, 0, 2, 0 give 3.
        ProtectedInt sum = 0;
        for (int i = 0; i < 4; ++i)
        {
            sum += bags[i];
        }
        return sum;
    }

    /// <summary>
    /// Returns wether the user has any bag statistics (The sum of all bags is greater than 0)
    /// </summary>
    public bool HasAnyBag()
    {
        return (GetBronceBags() > 0 || GetPlataBags() > 0 || GetOroBags() > 0 || GetLegendarioBags() > 0);
    }
    
    /// <summary>
    /// Powerup at index will be consumed.
    /// </summary>
    public void UsePowerUp(int index) {
        // A count at zero stays at zero, but listeners are told of a change either way.
        if(powerUps[index] > 0) {
            powerUps[index]--;
        }
        onPowerUpChange?.Invoke();
    }

    /// <summary>
    /// Powerup at index will be incremented by 1.
    /// </summary>
    public void AddPowerUp(int index)
    {
        powerUps[index]++;
        onPowerUpChange?.Invoke();
    }
    
    /// <summary>
    /// amount is not checked, so a negative amount can take the count below zero.
    /// </summary>
    public void AddPowerUp(int index, int amount)
    {
        powerUps[index] += amount;
        onPowerUpChange?.Invoke();
    }

    /// <summary>
    /// Powerup at index will be set to amount.
    /// </summary>
    public void SetPowerUp(int index, int amount)
    {
        // Unlike the Add methods, this raises no onPowerUpChange event.
        powerUps[index] = amount;
    }

    /// <summary>
    /// Bag at index will be consumed. Return true if success.
    /// </summary>
    public bool OpenBag(int index)
    {
        // No event is raised when a bag is opened; onAddedBag only fires on adds.
        if(bags[index] > 0)
        {
            bags[index]--;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bag at index will be incremented by 1.
    /// </summary>
    public void AddBag(int index)
    {
        bags[index]++;
        onAddedBag?.Invoke();
    }
    
    /// <summary>
    /// Adds a given amount of bags of a certain type (Using the table above)
    /// </summary>
    /// <param name="index"> The index of the bag</param>
    /// <param name="amount"> Amount to be added</param>
    public void AddBag(int index, int amount)
    {
        bags[index] += amount;
        onAddedBag?.Invoke();
    }

    /// <summary>
    /// Adds amount to every power-up type at once, then raises a single change event.
    /// </summary>
    internal void AddPowerUps(int amount)
    {
        for (int i = 0; i < powerUps.Length; ++i)
        {
            powerUps[i] += amount;
        }
        onPowerUpChange?.Invoke();
    }
}
