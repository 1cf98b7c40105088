/*
 * Serializable value naming one equipment piece by tier, index and part, with a check for an exact
 * match and a text form for logging.
 */
using UnityEngine;

[System.Serializable]
public struct NewEquipation
{
    public ushort tier;
    
    public ushort indice;
    
    public ushort parte;
    // 0 T
    // 1 P
    // 2 B
    public NewEquipation(ushort t, ushort i, ushort p)
    {
        tier = t;
        indice = i;
        parte = p;
    }

    /// <summary>
    /// Returns true only when tier, indice and parte all equal the given values.
    /// </summary>
    public bool CheckSame(ushort t, ushort i, ushort p)
    {
        if(tier == t)
        {
            if(indice == i)
            {
                if(parte == p)
                    return true;
                return false;
            }
            return false;
        }

        return false;
    }

    public string AString()
    {
        string s = string.Empty;
        s += "tier: " + tier;
        s += " - indice: " + indice;
        s += " - parte: " + parte;
        return s;
    }
    
}
