/*
 * Stores a kit as resource paths for shirt, shorts, socks, boots and gloves, with a tier and a
 * bonus for shirt, shorts, boots and gloves and a skin index. Socks have no tier of their own and
 * are set together with the boots. CalculateBonus sums each part's
 * BonificacionesTier.GetTierBonifs result into currentBonus, and GetCurrentBonification exposes
 * that sum. The constructors and the Set* methods recompute it unless told not to, while SetParte
 * and SetSkin leave it alone. CalculateDifference previews one part's swap, and the other helpers
 * derive prop and ball paths and test tier and set rules.
 */
using UnityEngine;


[System.Serializable]
public class Equipation
{
    string Camiseta;
    string Pantalon;
    string Calcetines;
    string Botas;
    string Guantes;

    int tierCamiseta;
    int tierPantalon;
    int tierGuantes;
    int tierBotas;

    int bonifCamiseta;
    int bonifPantalon;
    int bonifGuantes;
    int bonifBotas;

    int currentSkin;

    BonificacionesDeTier currentBonus;

    public Equipation(bool calculate=true)
    {
        Camiseta = "Bronce/crimson/crimsonTshirt";
        Pantalon = "Bronce/crimson/crimsonShorts";
        Calcetines = "Bronce/crimson/crimsonSocks";
        Botas = "Bronce/crimson/crimsonShoes";
        Guantes = "Bronce/crimson/crimsonShorts";

        tierCamiseta = tierPantalon = tierGuantes= tierBotas = 1;

        bonifCamiseta = bonifPantalon = bonifGuantes= bonifBotas = 0;

        currentSkin = 0;
        // Passing false skips this, so currentBonus stays unset until CalculateBonus is called
        // later.
        if (calculate) CalculateBonus();
    }

    /// <summary>
    /// Copies every piece, the skin and each tier and bonus.
    /// </summary>
    public Equipation(Equipation other)
    {
        Camiseta = other.Camiseta;
        Pantalon = other.Pantalon;
        Calcetines = other.Calcetines;
        Botas = other.Botas;
        Guantes = other.Guantes;

        tierCamiseta = other.tierCamiseta;
        tierPantalon = other.tierPantalon;
        tierBotas = other.tierBotas;
        tierGuantes = other.tierGuantes;

        bonifCamiseta = other.bonifCamiseta;
        bonifPantalon = other.bonifPantalon;
        bonifBotas = other.bonifBotas;
        bonifGuantes = other.bonifGuantes;
        currentSkin = other.currentSkin;
        CalculateBonus();

    }

    public void CalculateBonus()
    {
        // Starts from a zero total and adds each part's contribution with the type's + operator,
        // so the result depends only on the current tiers and bonuses.
        currentBonus = new BonificacionesDeTier(0,0);
        currentBonus += BonificacionesTier.GetTierBonifs(tierCamiseta, bonifCamiseta, (int)ParteEquipacion.CAMISETA);
        currentBonus += BonificacionesTier.GetTierBonifs(tierPantalon, bonifPantalon, (int)ParteEquipacion.PANTALON);
        currentBonus += BonificacionesTier.GetTierBonifs(tierBotas, bonifBotas, (int)ParteEquipacion.BOTAS);
        currentBonus += BonificacionesTier.GetTierBonifs(tierGuantes, bonifGuantes, (int)ParteEquipacion.GUANTES);
    }

    public BonificacionesDeTier CalculateDifference(int parte, int tier, int bonif)
    {
        // Works on a copy so currentBonus itself is not changed.
        BonificacionesDeTier newBonifier = new BonificacionesDeTier(currentBonus.GetPuntosParada(), currentBonus.GetBonusOro());
        // The literal 0 to 3 select shirt, shorts, boots and gloves here. For any other parte
        // nothing is subtracted, so the result is just the candidate's contribution.
        if(parte == 0)
        {
            newBonifier -= BonificacionesTier.GetTierBonifs(tierCamiseta, bonifCamiseta, parte);
        }
        else if(parte == 1)
        {
            newBonifier -= BonificacionesTier.GetTierBonifs(tierPantalon, bonifPantalon, parte);
        }
        else if(parte == 2)
        {
            newBonifier -= BonificacionesTier.GetTierBonifs(tierBotas, bonifBotas, parte);
        }else if(parte == 3)
        {
            newBonifier -= BonificacionesTier.GetTierBonifs(tierGuantes, bonifGuantes, parte);
        }
        newBonifier += BonificacionesTier.GetTierBonifs(tier, bonif, parte);
        // Returns only the change. For example, a current total of 10 where the shirt gives 4 and
        // the candidate gives 6 yields 12 minus 10, a difference of 2.
        return newBonifier - currentBonus;
    }

    public override string ToString()
    {
        // Shirt, shorts and gloves lines include their tier. Only the shirt line shows its bonus,
        // and socks and boots show just their paths.
        string r = Camiseta + ", " + tierCamiseta + ", " + bonifCamiseta;
        r += "\n" + Pantalon + ", " + tierPantalon;
        r += "\n" + Calcetines;
        r += "\n" + Botas;
        r += "\n" + Guantes + ", " + tierGuantes;
        return r;
    }

    public bool CheckSame(int tier, int bonif, int parte)
    {
        if (parte == (int)ParteEquipacion.CAMISETA)
        {
            // Compares against the stored tier minus one. With tierCamiseta 3 and bonifCamiseta 2,
            // the call (2, 2, CAMISETA) returns true.
            return tier == tierCamiseta - 1 && bonif == bonifCamiseta;
        }
        else if (parte == (int)ParteEquipacion.PANTALON)
        {
            return tier == tierPantalon -1 && bonif == bonifPantalon;
        }
        else if (parte == (int)ParteEquipacion.BOTAS)
        {
            return tier == tierBotas - 1 && bonif == bonifBotas;
        }
        else
        {
            // Any parte other than shirt, shorts or boots is checked against the gloves.
            return tier == tierGuantes -1 && bonif == bonifGuantes;
        }
    }

    /// <summary>
    /// Each of these setters takes calculate = false so several parts can be changed before a
    /// single CalculateBonus.
    /// </summary>
    internal void SetCamiseta(string camisetaActual, int tierCamisetaActual, int bonifCamisetaActual, bool calculate = true)
    {
        Camiseta = camisetaActual;
        tierCamiseta = tierCamisetaActual;
        bonifCamiseta = bonifCamisetaActual;
        if (calculate) CalculateBonus();
    }

    internal void SetPantalon(string pantalonActual, int tierPantalonActual, int bonifPantalonActual, bool calculate = true)
    {
        Pantalon = pantalonActual;
        tierPantalon = tierPantalonActual;
        bonifPantalon = bonifPantalonActual;
        if (calculate) CalculateBonus();
    }

    internal void SetGuantes(string guantesActual, int tierGuantesActual, int bonifGuantesActual, bool calculate = true)
    {
        Guantes = guantesActual;
        tierGuantes = tierGuantesActual;
        bonifGuantes = bonifGuantesActual;
        if (calculate) CalculateBonus();
    }

    internal void SetBotas(string botasName, string calcetinesName, int tierBotas, int bonifBotas, bool calculate = true)
    {
        // The socks path is stored with the boots, and the one tier and bonus passed here apply to
        // both.
        Botas = botasName;
        Calcetines = calcetinesName;
        this.tierBotas = tierBotas;
        this.bonifBotas = bonifBotas;
        if (calculate) CalculateBonus();
    }

    internal void SetSkin(int skin)
    {
        currentSkin = skin;
    }

    /// <summary>
    /// Updates tier and bonus only, not the path. It does not recompute currentBonus, and an
    /// unknown parte changes nothing.
    /// </summary>
    internal void SetParte(int tier, int bonif, int parte)
    {
        switch (parte)
        {
            case (int)ParteEquipacion.CAMISETA:
                tierCamiseta = tier; bonifCamiseta = bonif; break;
            case (int)ParteEquipacion.PANTALON:
                tierPantalon = tier; bonifPantalon = bonif; break;
            case (int)ParteEquipacion.BOTAS:
                tierBotas = tier; bonifBotas = bonif; break;
            case (int)ParteEquipacion.GUANTES:
                tierGuantes = tier; bonifGuantes = bonif; break;
        }
    }

    public BonificacionesDeTier GetCurrentBonification()
    {
        return currentBonus;
    }

    public string GetCamiseta()
    {
        return Camiseta;
    }

    public string GetPantalones()
    {
        return Pantalon;
    }

    public string GetCalcetines()
    {
        return Calcetines;
    }

    public string GetBotas()
    {
        return Botas;
    }

    public string GetGuantes()
    {
        return Guantes;
    }

    public string GetProp()
    {
        // Drops the last six characters of the shirt path and appends a suffix. For example,
        // "Bronce/crimson/crimsonTshirt" becomes "Bronce/crimson/crimsonProp". A path shorter than
        // six characters throws.
        return Camiseta.Substring(0, Camiseta.Length - 6)+"Prop";
    }
    public string GetBall()
    {
        return Camiseta.Substring(0, Camiseta.Length - 6) + "Ball";
    }

    public int GetTierCamiseta()
    {
        return tierCamiseta;
    }

    public int GetTierPantalones()
    {
        return tierPantalon;
    }

    public int GetTierGuantes()
    {
        return tierGuantes;
    }

    public int GetTierBotas()
    {
        return tierBotas;
    }

    public int GetBonusCamiseta()
    {
        return bonifCamiseta;
    }

    public int GetBonusPantalon()
    {
        return bonifPantalon;
    }

    public int GetBonusGuantes()
    {
        return bonifGuantes;
    }

    public int GetBonusBotas()
    {
        return bonifBotas;
    }

    public int GetSkin()
    {
        return currentSkin;
    }

    internal bool IsLegendary()
    {
        bool result = false;
        // Needs all four tiered parts at 4 or above. Socks are not checked because they carry no
        // tier.
        if((GetTierBotas() >= 4) && (GetTierCamiseta() >= 4)&& (GetTierGuantes() >= 4) && (GetTierPantalones() >= 4))
        {
            result=true;
        }
        return result;
    }

    internal bool IsSameSet()
    {
        bool result = false;
        // Takes the second '/' segment of each path, such as "crimson" in
        // "Bronce/crimson/crimsonTshirt". Every compared path needs at least one '/'. Socks are
        // not compared.
        string set = Camiseta.Split('/')[1];
        if (set == Pantalon.Split('/')[1] && set == Guantes.Split('/')[1] && set == Botas.Split('/')[1])
        {
            result = true;
        }
        return result;
    }

    internal bool HasProp()
    {
        return GetTierCamiseta() >= 4;
    }
}
