/*
 * Converts the per-tier unlock grids of an UnlockedEquipation into a serializable form and back.
 * For each tier 0 to 3 read through GetArray, it keeps one list per outfit holding the part
 * indices whose flag is true, so a row of true, false, true, false becomes 0 and 2.
 * ToUnlockedEquipation replays these indices onto a new UnlockedEquipation. Flags are only ever
 * turned on there, so its starting unlocks stay set.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableUnlockedEquipation
{

    public List<List<ProtectedInt>> unlockedBronce;
    public List<List<ProtectedInt>> unlockedPlata;
    public List<List<ProtectedInt>> unlockedOro;
    public List<List<ProtectedInt>> unlockedLegen;

    public SerializableUnlockedEquipation(UnlockedEquipation ue)
    {
        ue.GetArray(0, out List<List<bool>> arrayToFill);

        unlockedBronce = new List<List<ProtectedInt>>();

        // The do-while adds one list before it checks the count, so an empty tier still yields a
        // single empty outfit list; all four tier blocks behave this way.
        do
        {
            unlockedBronce.Add(new List<ProtectedInt>());
        } while (unlockedBronce.Count < arrayToFill.Count);

        for (int i = 0; i < arrayToFill.Count; i++)
        {
            for (int j = 0; j < arrayToFill[i].Count; j++)
            {
                if (arrayToFill[i][j])
                    unlockedBronce[i].Add((ProtectedInt)j);
            }
        }

        ue.GetArray(1, out arrayToFill);

        unlockedPlata = new List<List<ProtectedInt>>();

        do
        {
            unlockedPlata.Add(new List<ProtectedInt>());
        } while (unlockedPlata.Count < arrayToFill.Count);

        for (int i = 0; i < arrayToFill.Count; i++)
        {
            for (int j = 0; j < arrayToFill[i].Count; j++)
            {
                if (arrayToFill[i][j])
                    unlockedPlata[i].Add((ProtectedInt)j);
            }
        }

        ue.GetArray(2, out arrayToFill);

        unlockedOro = new List<List<ProtectedInt>>();

        do
        {
            unlockedOro.Add(new List<ProtectedInt>());
        } while (unlockedOro.Count < arrayToFill.Count);

        for (int i = 0; i < arrayToFill.Count; i++)
        {
            for (int j = 0; j < arrayToFill[i].Count; j++)
            {
                if (arrayToFill[i][j])
                    unlockedOro[i].Add((ProtectedInt)j);
            }
        }

        ue.GetArray(3, out arrayToFill);

        unlockedLegen = new List<List<ProtectedInt>>();

        do
        {
            unlockedLegen.Add(new List<ProtectedInt>());
        } while (unlockedLegen.Count < arrayToFill.Count);

        for (int i = 0; i < arrayToFill.Count; i++)
        {
            for (int j = 0; j < arrayToFill[i].Count; j++)
            {
                if (arrayToFill[i][j])
                    unlockedLegen[i].Add((ProtectedInt)j);
            }
        }
    }

    /// <summary>
    /// Every stored outfit index must fit within the new object's tier sizes, which come from the
    /// shared static sizes at construction.
    /// </summary>
    public UnlockedEquipation ToUnlockedEquipation()
    {
        UnlockedEquipation x = new UnlockedEquipation();
        x.SetEquipations(this);
        return x;
    }
}
