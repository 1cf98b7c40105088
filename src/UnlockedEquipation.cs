/*
 * Tracks which parts of which outfits are unlocked, in four tiers numbered 0 to 3 (Bronce, Plata,
 * Oro, Legendario). Each tier is a list of outfits and each outfit is a row of four flags, one per
 * part; code here only ever sets flags to true, never back to false. The static sizes are shared
 * by all instances: the constructor sizes new grids from them, the Update methods grow a grid and
 * rewrite the shared size, and UpdateSizes grows an existing grid to match. SetEquipations loads
 * saved unlocks, and the query methods read single parts, whole outfits, counts and the best
 * unlocked part per slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnlockedEquipation
{

    //Tamanyo de la lista (se podria cambiar a futuro)
    static int sizeEquipacionesBronce = 20;
    static int sizeEquipacionesPlata = 15;
    static int sizeEquipacionesOro = 20;
    static int sizeEquipacionesLegendario = 10;

    /// <summary>
    /// The outer index is the outfit number and the inner index is the part, 0 to 3; a true flag
    /// means that part is unlocked.
    /// </summary>
    List<List<bool>> equipacionesBronce;
    List<List<bool>> equipacionesPlata;
    List<List<bool>> equipacionesOro;
    List<List<bool>> equipacionesLegendario;


    /// <summary>
    /// A new instance has every part locked except the starting Bronce outfits, so a later
    /// SetEquipations only adds to that set.
    /// </summary>
    public UnlockedEquipation()
    {
        // new List<T>(n) sets Capacity to n and the loops below read Capacity, so each tier starts
        // with as many outfits as its shared static size holds right now; a size changed through
        // an Update method on any instance applies here too.
        equipacionesBronce = new List<List<bool>>(sizeEquipacionesBronce);
        equipacionesPlata = new List<List<bool>>(sizeEquipacionesPlata);
        equipacionesOro = new List<List<bool>>(sizeEquipacionesOro);
        equipacionesLegendario = new List<List<bool>>(sizeEquipacionesLegendario);
        for (int i = 0; i < equipacionesBronce.Capacity; i++)
        {
            equipacionesBronce.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesBronce[i].Add(false); //Valor en la key i
            }
        }

        for (int i = 0; i < equipacionesPlata.Capacity; i++)
        {
            equipacionesPlata.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesPlata[i].Add(false); //Valor en la key i
            }
        }

        for (int i = 0; i < equipacionesOro.Capacity; i++)
        {
            equipacionesOro.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesOro[i].Add(false); //Valor en la key i
            }
        }
        for (int i = 0; i < equipacionesLegendario.Capacity; i++)
        {
            equipacionesLegendario.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesLegendario[i].Add(false); //Valor en la key i
            }
        }

        // Unlocks all four parts of bronze outfits 0..4 as starting gear. It relies on the bronze
        // list having at least five outfits.
        for (int equip = 0; equip < 5; equip++)
        {
            for (int k = 0; k < 4; k++)
            {
                UnlockEquipacion(0, equip, k);
            }
        }
    }

    /// <summary>
    /// Turns on every part index listed in the saved data and leaves all other flags as they are,
    /// so unlocks already present, such as the starting Bronce outfits, survive. Each outer index
    /// must be below this tier's outfit count and each part index below four. Otherwise the list
    /// indexer throws ArgumentOutOfRangeException partway through, and the flags set before that
    /// point stay set.
    /// </summary>
    public void SetEquipations(SerializableUnlockedEquipation equipations)
    {
        //Bronce
        for (int i = 0; i < equipations.unlockedBronce.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedBronce[i].Count; j++)
            {
                equipacionesBronce[i][(int)equipations.unlockedBronce[i][j]] = true;
            }
        }
        //Plata
        for (int i = 0; i < equipations.unlockedPlata.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedPlata[i].Count; j++)
            {
                equipacionesPlata[i][(int)equipations.unlockedPlata[i][j]] = true;
            }
        }
        //Oro
        for (int i = 0; i < equipations.unlockedOro.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedOro[i].Count; j++)
            {
                equipacionesOro[i][(int)equipations.unlockedOro[i][j]] = true;
            }
        }
        //Legendario
        for (int i = 0; i < equipations.unlockedLegen.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedLegen[i].Count; j++)
            {
                equipacionesLegendario[i][(int)equipations.unlockedLegen[i][j]] = true;
            }
        }
    }
    /// <summary>
    /// Builds the same union of unlocks as the other overload, reading each outfit's part indices
    /// through GetCount and GetElement; the same index ranges apply.
    /// </summary>
    public void SetEquipations(PlayFabUnlockedData equipations)
    {
        //Bronce
        for (int i = 0; i < equipations.unlockedBronce.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedBronce[i].GetCount(); j++)
            {
                equipacionesBronce[i][equipations.unlockedBronce[i].GetElement(j)] = true;
            }
        }
        //Plata
        for (int i = 0; i < equipations.unlockedPlata.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedPlata[i].GetCount(); j++)
            {
                equipacionesPlata[i][equipations.unlockedPlata[i].GetElement(j)] = true;
            }
        }
        //Oro
        for (int i = 0; i < equipations.unlockedOro.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedOro[i].GetCount(); j++)
            {
                equipacionesOro[i][equipations.unlockedOro[i].GetElement(j)] = true;
            }
        }
        //Legendario
        for (int i = 0; i < equipations.unlockedLegen.Count; i++)
        {
            for (int j = 0; j < equipations.unlockedLegen[i].GetCount(); j++)
            {
                equipacionesLegendario[i][equipations.unlockedLegen[i].GetElement(j)] = true;
            }
        }
    }

    /// <summary>
    /// Adds locked outfits until the Bronce list holds newSize rows. A smaller newSize removes
    /// nothing but still overwrites the shared static size, which every instance and every later
    /// constructor reads. Example: with a count of 20, newSize 25 adds outfits 20 to 24, each with
    /// four locked parts. The other three Update methods work the same way on their own tiers.
    /// </summary>
    public void UpdateBronce(int newSize)
    {
        for (int i = equipacionesBronce.Count; i < newSize; i++)
        {
            equipacionesBronce.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesBronce[i].Add(false); //Valor en la key i
            }
        }
        sizeEquipacionesBronce = newSize;
    }
    public void UpdatePlata(int newSize)
    {
        for (int i = equipacionesPlata.Count; i < newSize; i++)
        {
            equipacionesPlata.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesPlata[i].Add(false); //Valor en la key i
            }
        }
        sizeEquipacionesPlata = newSize;
    }
    public void UpdateOro(int newSize)
    {
        for (int i = equipacionesOro.Count; i < newSize; i++)
        {
            equipacionesOro.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesOro[i].Add(false); //Valor en la key i
            }
        }
        sizeEquipacionesOro = newSize;
    }
    public void UpdateLegendario(int newSize)
    {
        for (int i = equipacionesLegendario.Count; i < newSize; i++)
        {
            equipacionesLegendario.Add(new List<bool>(4)); //Key nueva
            for (int j = 0; j < 4; j++)
            {
                equipacionesLegendario[i].Add(false); //Valor en la key i
            }
        }
        sizeEquipacionesLegendario = newSize;
    }


    /// <summary>
    /// Tier 0 to 3 picks the grid and any other tier gives false; an outfit or part outside the
    /// grid throws from the list indexer.
    /// </summary>
    public bool HasEquipacion(int tier, int equip, int parte)
    {
        switch (tier)
        {
            case 0:
                return equipacionesBronce[equip][parte];
            case 1:
                return equipacionesPlata[equip][parte];
            case 2:
                return equipacionesOro[equip][parte];
            case 3:
                return equipacionesLegendario[equip][parte];
            default:
                return false;
        }
    }
    /// <summary>
    /// Returns false at the first locked part in the outfit's row. isUnlocked is never changed, so
    /// reaching the end means the whole row is set. An unknown tier gives false.
    /// </summary>
    public bool HasFullEquipacion(int tier, int equip)
    {
        bool isUnlocked = true;
        switch (tier)
        {
            case 0:
                for (int i = 0; i < equipacionesBronce[equip].Count; i++)
                {
                    if (!equipacionesBronce[equip][i])
                        return false;
                }
                break;
            case 1:
                for (int i = 0; i < equipacionesPlata[equip].Count; i++)
                {
                    if (!equipacionesPlata[equip][i])
                        return false;
                }
                break;
            case 2:
                for (int i = 0; i < equipacionesOro[equip].Count; i++)
                {
                    if (!equipacionesOro[equip][i])
                        return false;
                }
                break;
            case 3:
                for (int i = 0; i < equipacionesLegendario[equip].Count; i++)
                {
                    if (!equipacionesLegendario[equip][i])
                        return false;
                }
                break;
            default:
                return false;
        }
        return isUnlocked;
    }

    /// <summary>
    /// An unknown tier is ignored, while an out-of-range outfit or part throws.
    /// </summary>
    public void UnlockEquipacion(int tier, int equip, int parte)
    {
        switch (tier)
        {
            case 0:
                equipacionesBronce[equip][parte] = true;
                break;
            case 1:
                equipacionesPlata[equip][parte] = true;
                break;
            case 2:
                equipacionesOro[equip][parte] = true;
                break;
            case 3:
                equipacionesLegendario[equip][parte] = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Loops up to this instance's list counts, not the shared static sizes, which another instance
    /// may have changed.
    /// </summary>
    public void UnlockEverything()
    {
        // Example: with 20, 15, 20 and 10 outfits, this sets four parts on each of 65 outfits, 260
        // flags in all.
        int[] numTiers = new int[4] { equipacionesBronce.Count, equipacionesPlata.Count, equipacionesOro.Count, equipacionesLegendario.Count };
        for (int tier = 0; tier < 4; tier++)
        {
            for (int i = 0; i < numTiers[tier]; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    UnlockEquipacion(tier, i, j);
                }
            }
        }
    }

    /// <summary>
    /// Returns a new outer list holding the same row objects as this instance. Adding or removing
    /// outfits in the result leaves this grid alone, but changing a flag inside a row changes it
    /// here too. Any tier other than 0 to 3 gets the Bronce grid.
    /// </summary>
    public void GetArray(int tier, out List<List<bool>> arrayToFill)
    {
        if (tier == 0)
            arrayToFill = new List<List<bool>>(equipacionesBronce);
        else if (tier == 1)
            arrayToFill = new List<List<bool>>(equipacionesPlata);
        else if (tier == 2)
            arrayToFill = new List<List<bool>>(equipacionesOro);
        else if (tier == 3)
            arrayToFill = new List<List<bool>>(equipacionesLegendario);
        else
            arrayToFill = new List<List<bool>>(equipacionesBronce);
    }
    /// <summary>
    /// These give the outfit count this instance actually holds, which can differ from the shared
    /// static size until UpdateSizes runs.
    /// </summary>
    public int GetLengthBronce()
    {
        return equipacionesBronce.Count;
    }
    public int GetLengthPlata()
    {
        return equipacionesPlata.Count;
    }
    public int GetLengthOro()
    {
        return equipacionesOro.Count;
    }
    public int GetLengthLegendario()
    {
        return equipacionesLegendario.Count;
    }
    
    /// <summary>
    /// Counts unlocked parts, not outfits: a fresh instance returns 20 here, five starting Bronce
    /// outfits with four parts each. The three methods after this one count the other tiers the
    /// same way.
    /// </summary>
    public int GetUnlockedBronce()
    {
        int numUnlocked = 0;
        for(int i = 0;  i < equipacionesBronce.Count;  ++i)
        {
            for (int j = 0; j < equipacionesBronce[i].Count; ++j)
            {
                if (equipacionesBronce[i][j])
                    numUnlocked++;
            }
        }
        return numUnlocked;
    }
    public int GetUnlockedPlata()
    {
        int numUnlocked = 0;
        for (int i = 0; i < equipacionesPlata.Count; ++i)
        {
            for (int j = 0; j < equipacionesPlata[i].Count; ++j)
            {
                if (equipacionesPlata[i][j])
                    numUnlocked++;
            }
        }
        return numUnlocked;
    }
    public int GetUnlockedOro()
    {
        int numUnlocked = 0;
        for (int i = 0; i < equipacionesOro.Count; ++i)
        {
            for (int j = 0; j < equipacionesOro[i].Count; ++j)
            {
                if (equipacionesOro[i][j])
                    numUnlocked++;
            }
        }
        return numUnlocked;
    }
    public int GetUnlockedLegen()
    {
        int numUnlocked = 0;
        for (int i = 0; i < equipacionesLegendario.Count; ++i)
        {
            for (int j = 0; j < equipacionesLegendario[i].Count; ++j)
            {
                if (equipacionesLegendario[i][j])
                    numUnlocked++;
            }
        }
        return numUnlocked;
    }

    /// <summary>
    /// These static getters return the shared size, which an Update method called on any instance
    /// may have rewritten.
    /// </summary>
    public static int GetSizeEquipacionesBronce()
    {
        return sizeEquipacionesBronce;
    }
    public static int GetSizeEquipacionesPlata()
    {
        return sizeEquipacionesPlata;
    }
    public static int GetSizeEquipacionesOro()
    {
        return sizeEquipacionesOro;
    }
    public static int GetSizeEquipacionesLegendario()
    {
        return sizeEquipacionesLegendario;
    }
    /// <summary>
    /// Values 0, 1 and 2 give the Bronce, Plata and Oro sizes; every other value, negative ones
    /// included, gives the Legendario size.
    /// </summary>
    public static int GetSizeEquipaciones(int i)
    {
        if (i == 0)
            return sizeEquipacionesBronce;
        else if (i == 1)
            return sizeEquipacionesPlata;
        else if (i == 2)
            return sizeEquipacionesOro;
        else
            return sizeEquipacionesLegendario;
    }
    /// <summary>
    /// Grows each grid up to the shared size when the two differ. A grid larger than the shared
    /// size is not trimmed: the Update call adds nothing and writes the same size back.
    /// </summary>
    public void UpdateSizes()
    {
        if (equipacionesBronce.Count != GetSizeEquipacionesBronce())
            UpdateBronce(GetSizeEquipacionesBronce());
        if (equipacionesPlata.Count != GetSizeEquipacionesPlata())
            UpdatePlata(GetSizeEquipacionesPlata());
        if (equipacionesOro.Count != GetSizeEquipacionesOro())
            UpdateOro(GetSizeEquipacionesOro());
        if (equipacionesLegendario.Count != GetSizeEquipacionesLegendario())
            UpdateLegendario(GetSizeEquipacionesLegendario());
    }
    /// <summary>
    /// Counts set flags per tier, so the figures are parts, not outfits. Each line begins with a
    /// newline, so the string starts with one. A fresh instance reports 20 for Bronce and 0 for the
    /// rest.
    /// </summary>
    public override string ToString()
    {
        string s = string.Empty;
        int brz = 0, pl = 0, or = 0, legen = 0;
        foreach (List<bool> l in equipacionesBronce)
        {
            foreach (bool b in l)
            {
                if (b)
                    brz++;
            }
        }
        foreach (List<bool> l in equipacionesPlata)
        {
            foreach (bool b in l)
            {
                if (b)
                    pl++;
            }
        }
        foreach (List<bool> l in equipacionesOro)
        {
            foreach (bool b in l)
            {
                if (b)
                    or++;
            }
        }
        foreach (List<bool> l in equipacionesLegendario)
        {
            foreach (bool b in l)
            {
                if (b)
                    legen++;
            }
        }
        s += "\nEquipaciones Bronce: " + brz;
        s += "\nEquipaciones Plata: " + pl;
        s += "\nEquipaciones Oro: " + or;
        s += "\nEquipaciones Legendario: " + legen;
        return s;
    }
    /// <summary>
    /// Fills one slot for each part index 0 to 3 with the best unlocked part. Tiers are scanned
    /// from 3 down to 0 and, within a tier, outfits from the last index down, so the first unlocked
    /// part found for a slot wins and later finds for it are skipped. Each filled slot records the
    /// name from DiccionarioEquipacionStringInt, the tier, and the outfit index as bonif. A slot
    /// with no unlocked part in any tier keeps the value the array was created with.
    /// </summary>
    public OptimalEquipation[] GetOptimalEquipation()
    {
        OptimalEquipation[] vs = new OptimalEquipation[4];
        
        DiccionarioEquipacionStringInt dic = new DiccionarioEquipacionStringInt();

        //HASTA QUE NO ENCUENTRE LAS 4 EQUIPACIONES A BUSCAR
        bool cabina = false, delantera = false, central = false, trasera = false;
        // This is cleared once all four slots are filled, and every tier loop tests it in its
        // condition, so the lower tiers are then skipped entirely.
        bool loop = true;

        for (int i = equipacionesLegendario.Count - 1; i >= 0 && loop; --i)
        {
            Debug.Log(loop);
            Debug.Log(i);
            // The check runs at the top of each pass. When the last row of one tier fills the
            // final slot, the next tier's first pass notices it and breaks at once.
            if (cabina && delantera && central && trasera)
            {
                loop = false;
                break;
            }
            // Example: Legendario outfit 3 has only part 0 and Oro outfit 7 has all four parts.
            // Slot 0 gets tier 3 with bonif 3, and slots 1 to 3 get tier 2 with bonif 7, unless a
            // higher-numbered Oro outfit has those parts.
            for (int j = 0; j < 4; j++)
            {
                if (equipacionesLegendario[i][j])
                {
                    if (j == 0 && cabina == false)
                    {
                        cabina = true;
                        vs[j].name = dic.GetNameOfEquipation(3, i);
                        vs[j].tier = 3;
                        vs[j].bonif = i;
                    }
                    else if (j == 1 && delantera == false)
                    {
                        delantera = true;
                        vs[j].name = dic.GetNameOfEquipation(3, i);
                        vs[j].tier = 3;
                        vs[j].bonif = i;
                    }
                    else if (j == 2 && central == false)
                    {
                        central = true;
                        vs[j].name = dic.GetNameOfEquipation(3, i);
                        vs[j].tier = 3;
                        vs[j].bonif = i;
                    }
                    else if (j == 3 && trasera == false)
                    {
                        trasera = true;
                        vs[j].name = dic.GetNameOfEquipation(3, i);
                        vs[j].tier = 3;
                        vs[j].bonif = i;
                    }
                }
            }
        }

        //HASTA QUE NO ENCUENTRE LAS 4 EQUIPACIONES A BUSCAR
        for (int i = equipacionesOro.Count - 1; i >= 0 && loop; --i)
        {
            // The Oro, Plata and Bronce passes repeat the Legendario pass with their own tier
            // number, so a lower tier fills only the slots still empty.
            if (cabina && delantera && central && trasera)
            {
                loop = false;
                break;
            }
            for (int j = 0; j < 4; j++)
            {
                if (equipacionesOro[i][j])
                {
                    if (j == 0 && cabina == false)
                    {
                        cabina = true;
                        vs[j].name = dic.GetNameOfEquipation(2, i);
                        vs[j].tier = 2;
                        vs[j].bonif = i;
                    }
                    else if (j == 1 && delantera == false)
                    {
                        delantera = true;
                        vs[j].name = dic.GetNameOfEquipation(2, i);
                        vs[j].tier = 2;
                        vs[j].bonif = i;
                    }
                    else if (j == 2 && central == false)
                    {
                        central = true;
                        vs[j].name = dic.GetNameOfEquipation(2, i);
                        vs[j].tier = 2;
                        vs[j].bonif = i;
                    }
                    else if (j == 3 && trasera == false)
                    {
                        trasera = true;
                        vs[j].name = dic.GetNameOfEquipation(2, i);
                        vs[j].tier = 2;
                        vs[j].bonif = i;
                    }
                }
            }
        }

        //HASTA QUE NO ENCUENTRE LAS 4 EQUIPACIONES A BUSCAR
        for (int i = equipacionesPlata.Count - 1; i >= 0 && loop; --i)
        {
            if (cabina && delantera && central && trasera)
            {
                loop = false;
                break;
            }
            for (int j = 0; j < 4; j++)
            {
                if (equipacionesPlata[i][j])
                {
                    if (j == 0 && cabina == false)
                    {
                        cabina = true;
                        vs[j].name = dic.GetNameOfEquipation(1, i);
                        vs[j].tier = 1;
                        vs[j].bonif = i;
                    }
                    else if (j == 1 && delantera == false)
                    {
                        delantera = true;
                        vs[j].name = dic.GetNameOfEquipation(1, i);
                        vs[j].tier = 1;
                        vs[j].bonif = i;
                    }
                    else if (j == 2 && central == false)
                    {
                        central = true;
                        vs[j].name = dic.GetNameOfEquipation(1, i);
                        vs[j].tier = 1;
                        vs[j].bonif = i;
                    }
                    else if (j == 3 && trasera == false)
                    {
                        trasera = true;
                        vs[j].name = dic.GetNameOfEquipation(1, i);
                        vs[j].tier = 1;
                        vs[j].bonif = i;
                    }
                }
            }
        }

        //HASTA QUE NO ENCUENTRE LAS 4 EQUIPACIONES A BUSCAR
        for (int i = equipacionesBronce.Count - 1; i >= 0 && loop; --i)
        {
            if (cabina && delantera && central && trasera)
            {
                loop = false;
                break;
            }
            for (int j = 0; j < 4; j++)
            {
                if (equipacionesBronce[i][j])
                {
                    if (j == 0 && cabina == false)
                    {
                        cabina = true;
                        vs[j].name = dic.GetNameOfEquipation(0, i);
                        vs[j].tier = 0;
                        vs[j].bonif = i;
                    }
                    else if (j == 1 && delantera == false)
                    {
                        delantera = true;
                        vs[j].name = dic.GetNameOfEquipation(0, i);
                        vs[j].tier = 0;
                        vs[j].bonif = i;
                    }
                    else if (j == 2 && central == false)
                    {
                        central = true;
                        vs[j].name = dic.GetNameOfEquipation(0, i);
                        vs[j].tier = 0;
                        vs[j].bonif = i;
                    }
                    else if (j == 3 && trasera == false)
                    {
                        trasera = true;
                        vs[j].name = dic.GetNameOfEquipation(0, i);
                        vs[j].tier = 0;
                        vs[j].bonif = i;
                    }
                }
            }
        }
        return vs;
    }


    /// <summary>
    /// Compares flags position by position, using x's shape to drive the loop. Null only equals
    /// null, and a tier with a different number of outfits makes the two different.
    /// </summary>
    public static bool operator == (UnlockedEquipation x, UnlockedEquipation y)
    {
        if (ReferenceEquals(x, y))
            return true;
        if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            return false;
        // Comparing outfit counts first makes different-sized grids unequal and keeps the loops
        // below from indexing past the end of y's lists.
        if (x.equipacionesBronce.Count != y.equipacionesBronce.Count || x.equipacionesPlata.Count != y.equipacionesPlata.Count
            || x.equipacionesOro.Count != y.equipacionesOro.Count || x.equipacionesLegendario.Count != y.equipacionesLegendario.Count)
            return false;
        // The inner loops run over x's row length and read y's row at the same positions. They
        // rely on both rows having the same length, which holds for the four-part rows this class
        // builds.
        for (int i = 0; i < x.equipacionesBronce.Count; i++)
        {
            for (int j = 0; j < x.equipacionesBronce[i].Count; j++)
            {
                if (x.equipacionesBronce[i][j] != y.equipacionesBronce[i][j])
                    return false;
            }
        }
        for (int i = 0; i < x.equipacionesPlata.Count; i++)
        {
            for (int j = 0; j < x.equipacionesPlata[i].Count; j++)
            {
                if (x.equipacionesPlata[i][j] != y.equipacionesPlata[i][j])
                    return false;
            }
        }
        for (int i = 0; i < x.equipacionesOro.Count; i++)
        {
            for (int j = 0; j < x.equipacionesOro[i].Count; j++)
            {
                if (x.equipacionesOro[i][j] != y.equipacionesOro[i][j])
                    return false;
            }
        }
        for (int i = 0; i < x.equipacionesLegendario.Count; i++)
        {
            for (int j = 0; j < x.equipacionesLegendario[i].Count; j++)
            {
                if (x.equipacionesLegendario[i][j] != y.equipacionesLegendario[i][j])
                    return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Gives the opposite of == for every pair of arguments by running the same checks with each
    /// result inverted, so the two must be changed together to stay consistent.
    /// </summary>
    public static bool operator != (UnlockedEquipation x, UnlockedEquipation y)
    {
        if (ReferenceEquals(x, y))
            return false;
        if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            return true;
        if (x.equipacionesBronce.Count != y.equipacionesBronce.Count || x.equipacionesPlata.Count != y.equipacionesPlata.Count
            || x.equipacionesOro.Count != y.equipacionesOro.Count || x.equipacionesLegendario.Count != y.equipacionesLegendario.Count)
            return true;
        for (int i = 0; i < x.equipacionesBronce.Count; i++)
        {
            for (int j = 0; j < x.equipacionesBronce[i].Count; j++)
            {
                if (x.equipacionesBronce[i][j] != y.equipacionesBronce[i][j])
                    return true;
            }
        }
        for (int i = 0; i < x.equipacionesPlata.Count; i++)
        {
            for (int j = 0; j < x.equipacionesPlata[i].Count; j++)
            {
                if (x.equipacionesPlata[i][j] != y.equipacionesPlata[i][j])
                    return true;
            }
        }
        for (int i = 0; i < x.equipacionesOro.Count; i++)
        {
            for (int j = 0; j < x.equipacionesOro[i].Count; j++)
            {
                if (x.equipacionesOro[i][j] != y.equipacionesOro[i][j])
                    return true;
            }
        }
        for (int i = 0; i < x.equipacionesLegendario.Count; i++)
        {
            for (int j = 0; j < x.equipacionesLegendario[i].Count; j++)
            {
                if (x.equipacionesLegendario[i][j] != y.equipacionesLegendario[i][j])
                    return true;
            }
        }
        return false;
    }
}
