/*
 * Holds stop-point and gold bonuses as value pairs and looks them up by tier. BonificacionesDeTier
 * is an immutable pair with component-wise + and - and a signed text form. GetTierBonif gives set
 * bonuses keyed on piece count. GetTierBonifs gives per-item bonuses keyed on an index band, with
 * tiers 1–4 meaning bronze to legendary. Tier 0 and unknown tiers return null, so callers must
 * check for null.
 */
using UnityEngine;
using System;

[Serializable]
public class BonificacionesDeTier
{
  int puntosParada;
  int bonusOro;

  public BonificacionesDeTier(int pp, int bo)
  {
    puntosParada = pp;
    bonusOro = bo;
  }

  /// <summary>
  /// Both operators return a new instance and leave their operands unchanged. For example, (5,5) +
  /// (10,3) gives (15,8).
  /// </summary>
  public static BonificacionesDeTier operator + (BonificacionesDeTier bft1, BonificacionesDeTier bft2)
  {
    return new BonificacionesDeTier(bft1.GetPuntosParada() + bft2.GetPuntosParada(),
                                    bft1.GetBonusOro() + bft2.GetBonusOro());
  }

  public static BonificacionesDeTier operator -(BonificacionesDeTier bft1, BonificacionesDeTier bft2)
  {
    return new BonificacionesDeTier(bft1.GetPuntosParada() - bft2.GetPuntosParada(),
                                    bft1.GetBonusOro() - bft2.GetBonusOro());
  }

  /// <summary>
  /// Zero and positive values get a leading "+". For example, (5,-3) prints "PuntosParada: +5" and
  /// "BonusOro: -3" on two lines.
  /// </summary>
  public override string ToString()
  {
    string ret = "PuntosParada: ";
    if (puntosParada >= 0)
    {
      ret += "+";
    }
    ret += puntosParada;

    ret += "\nBonusOro: ";
    if (bonusOro >= 0)
    {
      ret += "+";
    }
    ret += bonusOro;

    return ret;
  }

  public int GetPuntosParada()
  {
    return puntosParada;
  }

  public int GetBonusOro()
  {
    return bonusOro;
  }
}

public class BonificacionesTier : MonoBehaviour
{
  /// <summary>
  /// The result depends only on piezas: 2 pieces give the lower pair and any other count gives the
  /// higher one.
  /// </summary>
  public static BonificacionesDeTier getBronceBonif(int bonif, int piezas)
  {
    if (piezas == 2)
    {
      return new BonificacionesDeTier(5, 5);
    }
    return new BonificacionesDeTier(10, 10);
  }

  public static BonificacionesDeTier getPlataBonif(int bonif, int piezas)
  {
    if(piezas == 2)
    {
      return new BonificacionesDeTier(10, 10);
    }
    return new BonificacionesDeTier(15, 15);
  }

  public static BonificacionesDeTier getOroBonif(int bonif, int piezas)
  {
    if (piezas == 2)
    {
      return new BonificacionesDeTier(15, 15);
    }
    return new BonificacionesDeTier(20, 20);
  }

  public static BonificacionesDeTier getLegendarioBonif(int bonif, int piezas)
  {
    if (piezas == 2)
    {
      return new BonificacionesDeTier(25, 25);
    }
    return new BonificacionesDeTier(30, 30);
  }

  public static BonificacionesDeTier GetTierBonif(int tier, int bonif, int piezas)
  {
    switch (tier)
    {
      case 0: // base
        return null;
      case 1: // Bronce
        return getBronceBonif(bonif, piezas);
      case 2: // Plata
        return getPlataBonif(bonif, piezas);
      case 3: // Oro
        return getOroBonif(bonif, piezas);
      case 4: // Legendario
        return getLegendarioBonif(bonif, piezas);
      default:
        return null;
    }
  }

  /// <summary>
  /// Per-item lookup. AbrirBolsa passes the equipment index as bonif and the part as parte.
  /// </summary>
  public static BonificacionesDeTier GetTierBonifs(int tier, int bonif, int parte)
  {
    switch (tier)
    {
      case 0: // base (Por si nos interesa algun dia)
        return null;
      case 1: // Bronce
        return getBronceBonifs(bonif, parte);
      case 2: // Plata
        return getPlataBonifs(bonif, parte);
      case 3: // Oro
        return getOroBonifs(bonif, parte);
      case 4: // Legendario
        return getLegendarioBonifs(bonif, parte);
      default:
        return null;
    }
  }

  /// <summary>
  /// Bronze bands by index: 5–9 gives (1,1), 10–14 gives (2,2), 15–19 gives (3,3), anything else
  /// gives (0,0). Both part branches return the same pair.
  /// </summary>
  public static BonificacionesDeTier getBronceBonifs(int bonif, int parte)
  {
    if (bonif >= 5 && bonif < 10)
    {
      if (parte < 2) // Perilla + Cabeza
      {
        return new BonificacionesDeTier(1, 1);
      }
      return new BonificacionesDeTier(1, 1);
    }
    else if (bonif >= 10 && bonif < 15)
    {
      if(parte < 2) // Perilla + Cabeza
      { 
        return new BonificacionesDeTier(2, 2);
      }
      return new BonificacionesDeTier(2, 2);
    }
    else if (bonif >= 15 && bonif < 20)
    {
      if (parte < 2) // Perilla + Cabeza
      {
        return new BonificacionesDeTier(3, 3);
      }
      return new BonificacionesDeTier(3, 3);
    }
    return new BonificacionesDeTier(0, 0);
      
  }

  /// <summary>
  /// Silver bands: 0–4 gives (8,4), 5–9 gives (10,5), 10–14 gives (12,6). Other indices are logged
  /// and get (0,0).
  /// </summary>
  public static BonificacionesDeTier getPlataBonifs(int bonif, int parte)
  {
    if (bonif >= 0 && bonif < 5)
    {
      if(parte < 2) // Perilla + cabeza
      {
        return new BonificacionesDeTier(8, 4);
      }
      return new BonificacionesDeTier(8, 4);
    }
    else if (bonif >= 5 && bonif < 10)
    {
      if(parte < 2)
      {
        return new BonificacionesDeTier(10, 5);
      }
      return new BonificacionesDeTier(10, 5);
    }
    else if (bonif >= 10 && bonif < 15)
    {
      if(parte < 2)
      {
        return new BonificacionesDeTier(12, 6);
      }
      return new BonificacionesDeTier(12, 6);
    }
    Debug.Log("bonif plata da ceroooo");
    return new BonificacionesDeTier(0, 0);
  }

  /// <summary>
  /// Gold bands: 0–9 gives (20,7), 10–14 gives (25,8), 15–19 gives (30,8), others give (0,0). The
  /// part does not affect the result.
  /// </summary>
  public static BonificacionesDeTier getOroBonifs(int bonif, int parte)
  {
    if (bonif >= 0 && bonif < 10)
    {
      return new BonificacionesDeTier(20, 7);
    }
    else if (bonif >= 10 && bonif < 15)
    {
      return new BonificacionesDeTier(25, 8);
    }
    else if (bonif >= 15 && bonif < 20)
    {
      return new BonificacionesDeTier(30, 8);
    }
    return new BonificacionesDeTier(0, 0);
  }

  /// <summary>
  /// Every legendary item gets (45,12), whatever its index or part.
  /// </summary>
  public static BonificacionesDeTier getLegendarioBonifs(int bonif, int parte)
  {
    return new BonificacionesDeTier(45, 12);
  }
}
