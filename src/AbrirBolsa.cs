/*
 * Rolls and grants the contents of a loot bag of tier TierBolsa (0 to 3), and describes each item
 * as a LootBolsa for display. Abrir takes a bag from the inventory, gets a list of item types from
 * DefinirLoot and passes it to GiveLootz. GiveLootz credits each item to the player as it builds
 * the array. Equipment goes through GetRandomEquipacion, which draws a (tier, indice, parte)
 * triple not yet given, converts owned pieces into currency, and attaches tier bonuses and an
 * icon. equipsGiven is the state shared between these draws. ChangeTier or InitData must run
 * before Abrir so that DefLoot exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbrirBolsa : MonoBehaviour {

  /// <summary>
  /// Inspector default only. Abrir overwrites it with the number of items actually rolled.
  /// </summary>
  public int NumItems = 4;

  private Animation anim;
  private Button boton;
  private bool abierta;
  private bool puedeCerrar;

  public int TierBolsa;
  public RellenarScrollView IconosEquipacion;

  public TopBarControl TopBar;

  /// <summary>
  /// Raised at the end of Abrir, after every reward has been credited. Handlers therefore read
  /// inventory counts that already include the bag's contents.
  /// </summary>
  public static Action onOpenBag;

  // Para llevar registro de cuantas partes de cada temporada se han dado
  private int indicePrimeraEquipacion;
  private int partePrimeraEquipacion;
  /// <summary>
  /// Each entry is a three-int list [tier, indice, parte]. Draws are kept unique only until
  /// ChangeTier or Restart clears the list.
  /// </summary>
  private List<List<int>> equipsGiven;

  // Sprites Items
  [Space]
  [Header("Sprites Items")]
  public Sprite[] monedas;
  public Sprite[] billetes;
  public Sprite[] powerUpPremo;
  public Sprite[] powerUpQuesito;
  public Sprite[] powerUpPorDos;
  public Sprite[] powerUpEscarcha;

  

  private DefinirLoot DefLoot;

  private double powerups;
  private double coins;
  private double equipaciones;
  private double equipacionPlus;
  private double bills;
  private double m;
  private GameObject[] instantiatedCards;

  /// <summary>
  /// Creates the loot table and resets per-bag state. ChangeTier calls it lazily when DefLoot is
  /// still null.
  /// </summary>
  private void InitData()
  {
    DefLoot = new DefinirLoot();
    anim = GetComponent<Animation>();
    boton = GetComponent<Button>();
    equipsGiven = new List<List<int>>();
    powerups = coins = equipaciones = bills = equipacionPlus = 0;
    m = 15;
  }

  public void Restart()
  {
    // Does nothing unless puedeCerrar is true. In that case the bag state and the top bar are left
    // as they are.
    if (puedeCerrar)
    {
      TopBar.StopAnim();
      TopBar.UpdateTopBar();
      abierta = false;
      equipsGiven.Clear();
    }
  }

  public void ChangeTier(int tier)
  {
    TierBolsa = tier;
    if (DefLoot == null)
    {
      InitData();
    }

    // Guards against a call made before InitData has built the list.
    if (equipsGiven != null)
    {
      equipsGiven.Clear();
    }
  }

  public void Abrir(out LootBolsa[] lootz)
  {
    // The bag is consumed from the inventory before its contents are rolled.
    GameManager.Instance.player.GetInventory().OpenBag(TierBolsa);
    lootz = null;

    TipoItem[] types = null;
    // For any tier outside 0–3, types stays null and GiveLootz cannot read its length, so callers
    // must keep TierBolsa in that range.
    switch (TierBolsa)
    {
      case 0:
        // When the tutorial step is 2, the bronze bag uses the fixed first-bag loot instead of a
        // random bronze roll.
        if (HomeTutorialManager.GetCurrentTutorial() == 2) // LA BOLSA INICIAL
        {
          types = DefLoot.GetLootFirstBag();
        }
        else
        {
          types = DefLoot.GetLootBronce();
        }
        break;
      case 1:
        types = DefLoot.GetLootPlata();
        break;
      case 2:
        types = DefLoot.GetLootOro();
        break;
      case 3:
        types = DefLoot.GetLootLegendario();
        break;
    }

    // Passed by ref because GiveLootz replaces POWERUP entries with the concrete power-up that was
    // rolled.
    GiveLootz(ref types, ref lootz);
    NumItems = lootz.Length;

    if (onOpenBag != null)
    {
      onOpenBag();
    }
  }

  /// <summary>
  /// Builds exactly one LootBolsa per type, in the same order, and credits the player in the same
  /// pass. The display and the rewards therefore always match.
  /// </summary>
  private void GiveLootz(ref TipoItem[] tipos, ref LootBolsa[] lootz)
  {
    lootz = new LootBolsa[tipos.Length];
    Sprite icon = null;

    for (int i = 0; i < tipos.Length; i++)
    {
      switch (tipos[i])
      {
        case TipoItem.MONEDAS_BRONCE:
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetMonedasBronce(), monedas[0]);
          GameManager.Instance.player.AddCoins(DefLoot.GetMonedasBronce());
          break;
        case TipoItem.MONEDAS_PLATA:
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetMonedasPlata(), monedas[1]);
          GameManager.Instance.player.AddCoins(DefLoot.GetMonedasPlata());
          break;
        case TipoItem.MONEDAS_ORO:
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetMonedasOro(), monedas[2]);
          GameManager.Instance.player.AddCoins(DefLoot.GetMonedasOro());
          break;
        case TipoItem.MONEDAS_LEGENDARIO:
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetMonedasLegendario(), monedas[3]);
          GameManager.Instance.player.AddCoins(DefLoot.GetMonedasLegendario());
          break;
        case TipoItem.BILLETES_ORO:
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetBilletesOro(), billetes[0]);
          GameManager.Instance.player.AddDiamonds(DefLoot.GetBilletesOro());
          break;
        case TipoItem.BILLETES_LEGENDARIO:
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetBilletesLegendario(), billetes[1]);
          GameManager.Instance.player.AddDiamonds(DefLoot.GetBilletesLegendario());
          break;
        case TipoItem.EQUIPACION_BRONCE:
          // Equipment starts with quantity 1 and the current icon. GetRandomEquipacion then sets
          // the real icon and, for an owned piece, the currency amount.
          lootz[i] = new LootBolsa(tipos[i], 1, icon);
          GetRandomEquipacion(0, ref lootz[i]);
          break;
        case TipoItem.EQUIPACION_PLATA:
          lootz[i] = new LootBolsa(tipos[i], 1, icon);
          GetRandomEquipacion(1, ref lootz[i]);
          break;
        case TipoItem.EQUIPACION_ORO:
          lootz[i] = new LootBolsa(tipos[i], 1, icon);
          GetRandomEquipacion(2, ref lootz[i]);
          break;
        case TipoItem.EQUIPACION_LEGENDARIO:
          lootz[i] = new LootBolsa(tipos[i], 1, icon);
          GetRandomEquipacion(3, ref lootz[i]);
          break;
        case TipoItem.POWERUP:
          // The int overload of Random.Range excludes its maximum, so r is 0–3. The same r is
          // passed to AddPowerUp as the power-up index: 0 PREMO, 1 QUESITO, 2 PORDOS, 3 ESCARCHA.
          // Each sprite array needs an entry at TierBolsa.
          int r = UnityEngine.Random.Range(0, 4);
          if (r == 0) // PREMO
          {
            tipos[i] = TipoItem.PREMO;
            icon = powerUpPremo[TierBolsa];
          }
          else if (r == 1) // QUESITO
          {
            tipos[i] = TipoItem.QUESITO;
            icon = powerUpQuesito[TierBolsa];
          }
          else if (r == 2) // PORDOS
          {
            tipos[i] = TipoItem.PORDOS;
            icon = powerUpPorDos[TierBolsa];
            
          }
          else // ESCARCHA
          {
            tipos[i] = TipoItem.ESCARCHA;
            icon = powerUpEscarcha[TierBolsa];
          }

          GameManager.Instance.player.GetInventory().AddPowerUp(r, DefLoot.GetPowerUp(TierBolsa));

          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetPowerUp(TierBolsa), icon);
          break;
        case TipoItem.PORDOS:
          icon = powerUpPorDos[TierBolsa];
          // Uses index 2, the same index as the PORDOS branch of the random roll above.
          GameManager.Instance.player.GetInventory().AddPowerUp(2);
          lootz[i] = new LootBolsa(tipos[i], DefLoot.GetPowerUp(TierBolsa), icon);
          break;
      }
    }


  }

  // Devuelve si ya me ha salido esta equipación de este tier
  private bool AlreadyGiven(int tier, int indice, int parte)
  {
    
    // Linear scan over every triple drawn since the last clear.
    for (int i = 0; i < equipsGiven.Count; i++)
    {
      if (equipsGiven[i][0] == tier && equipsGiven[i][1] == indice && equipsGiven[i][2] == parte)
      {
        return true;
      }
    }

    return false;
  }

  private void AddEquipGiven(int tier, int indice, int parte)
  {
    List<int> equip = new List<int>(3);
    equip.Add(tier);
    equip.Add(indice);
    equip.Add(parte);
    equipsGiven.Add(equip);
  }

  /// <summary>
  /// Draws an equipment piece of the given tier that has not yet been drawn since the last clear.
  /// It records the piece, grants it or its currency value, and fills in loot's bonuses and icon.
  /// </summary>
  public void GetRandomEquipacion(int tier, ref LootBolsa loot)
  {
    int randomIndice;
    int randomParteIndex; 
    int sizeIndice = UnlockedEquipation.GetSizeEquipaciones(tier);

    do
    {
      // For tiers 0–2, the index range is split into bands. Example with sizeIndice 20 and tier 0:
      // limitInf is 15 and limitOro is 10. With sizeIndice 18 and tier 1: limitInf is 12 and
      // limitOro is 6.
      if (tier < 3)
      {
        int limitInf;
        int limitOro;
        if (tier == 0 || tier == 2)
        {
          limitInf = sizeIndice * 3 / 4;
          limitOro = sizeIndice / 2;
        }
        else
        {
          limitInf = sizeIndice * 2 / 3;
          limitOro = sizeIndice / 3;
        }

        // probabilidad de oro es de 20% para el bronce y plata y el oro 
        float r = UnityEngine.Random.Range(0.0f, 1.0f);
        // About 20% of rolls land in the top band [limitInf, sizeIndice), about 30% in [limitOro,
        // limitInf), and about 50% in the lowest band.
        if (r > 0.8f) // Habilidad 0.8 me va bien para bronce y plata
        {
          randomIndice = UnityEngine.Random.Range(limitInf, sizeIndice);
        }
        // Probabilidad de plata en vez de bronce pq el bronce es muy malo
        else if (r > 0.5)
        {
          randomIndice = UnityEngine.Random.Range(limitOro, limitInf);
        }
        else if (tier == 0) // BRONCE
        {
          // Bronze draws from the lowest band start at index 5. With sizeIndice 20 this gives 5–9.
          randomIndice = UnityEngine.Random.Range(5, limitOro);
        }
        else
        {
          randomIndice = UnityEngine.Random.Range(0, limitOro);
        }

        randomParteIndex = UnityEngine.Random.Range(0, 4);

      }
      else // Si es legendario
      {
        randomIndice = UnityEngine.Random.Range(0, sizeIndice);
        randomParteIndex = UnityEngine.Random.Range(0, 4);
      }
    }
    while(AlreadyGiven(tier, randomIndice, randomParteIndex));
    AddEquipGiven(tier, randomIndice, randomParteIndex);

    // An owned piece turns into coins for tiers 0–2 or diamonds for legendary, and is flagged as a
    // repeat. A new piece is unlocked and queued as new equipment.
    if (GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(tier, randomIndice, randomParteIndex))
    {
      // Coins/Diamonds
      if (tier < 3)
      {
        loot.SetCantidad(DefLoot.GetMonedas(tier));
        GameManager.Instance.player.AddCoins(DefLoot.GetMonedas(tier));
      }
      else
      {
        GameManager.Instance.player.AddDiamonds(DefLoot.GetBilletesRepetidoLegendario());
        loot.SetCantidad(DefLoot.GetBilletesRepetidoLegendario());
      }
      loot.SetRepeat();
    }
    else
    {
      GameManager.Instance.player.GetUnlockedEquipations().UnlockEquipacion(tier, randomIndice, randomParteIndex);
      GameManager.Instance.player.AddNewEquipation((ushort)tier, (ushort)randomIndice, (ushort)randomParteIndex);
    }

    // tier + 1 is needed because BonificacionesTier numbers bronze as 1, and the drawn index is
    // used as its bonif band.
    BonificacionesDeTier bft = BonificacionesTier.GetTierBonifs(tier + 1, randomIndice, randomParteIndex);
    loot.SetBonusParada(bft.GetPuntosParada());
    loot.SetBonusOro(bft.GetBonusOro());

    switch (tier)
    {
      case 0: // Bronce
        // The icon getters take the part first and the index second.
        loot.SetIcon(IconosEquipacion.GetIconoBronce(randomParteIndex, randomIndice));
        break;
      case 1: // Plata
        loot.SetIcon(IconosEquipacion.GetIconoPlata(randomParteIndex, randomIndice));
        break;
      case 2: // Oro
        loot.SetIcon(IconosEquipacion.GetIconoOro(randomParteIndex, randomIndice));
        break;
      case 3: // Legendario
        loot.SetIcon(IconosEquipacion.GetIconoLegendario(randomParteIndex, randomIndice));
        break;
      default:
        break;
    }

    
  }

  

}
