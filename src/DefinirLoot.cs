/*
 * Builds the item list of a loot bag for one of four tiers and supplies fixed per-tier payout
 * amounts. Each bag method fills its first slots with fixed items, then rolls every remaining slot
 * with UnityEngine.Random.value scaled to 0–100 and compared against cumulative weight thresholds.
 * GetLoot, GetMonedas and GetPowerUp route an integer tier to the per-tier methods: 0 bronze, 1
 * silver, 2 gold, any other value legendary. No field changes after construction, so calls can
 * come in any order.
 */
using System;
using UnityEngine;

public class DefinirLoot
{
    /// <summary>
    /// Weights are percentages whose running sums act as thresholds: with 72, 10 and 15, a roll
    /// under 72 gives coins, under 82 a power-up, under 97 EQUIPACION_BRONCE, and the rest
    /// EQUIPACION_PLATA.
    /// </summary>
    private int b_monedas = 72;
    private int b_powerup = 10; // 82-72
    private int b_equipacion = 15; // 82-97
    private int b_equipacion_plata = 3;

    /// <summary>
    /// Payout amounts are only returned by the getters below; the rolls never read them.
    /// </summary>
    private int b_monedas_cantidad = 10;

    private int p_monedas = 73;
    private int p_powerup = 20; // 93-73
    private int p_equipacion = 5; // 98-93
    private int p_equipacion_oro = 2;

    private int p_monedas_cantidad = 50;

    /// <summary>
    /// Gold thresholds run 54, 66, 96, 99, so a roll of 97.5 passes 96 but not 99 and yields
    /// EQUIPACION_ORO.
    /// </summary>
    private int o_monedas = 54;
    private int o_billetes = 12; //66-54
    private int o_powerup = 30; //96-66
    private int o_equipacion = 3; // 99-96
    private int o_equipacion_legendario = 1; // 100-99

    private int o_monedas_cantidad = 100;
    private int o_billetes_cantidad = 5;

    private int l_monedas = 20;
    private int l_billetes = 30; //50-20
    private int l_powerup = 40; // 90-50
    private int l_equipacion = 10; // 100-90

    private int l_monedas_cantidad = 200;
    private int l_billetes_cantidad = 10;
    private int l_billetes_repetido_cantidad = 25;

    /// <summary>
    /// Each size must cover the fixed slots its method writes (three for bronze and silver, four
    /// for gold, legendary and GetLootFirstBag) or those assignments throw
    /// IndexOutOfRangeException.
    /// </summary>
    private int n_items_bronce = 4;
    private int n_items_plata = 5;
    private int n_items_oro = 6;
    private int n_items_legendario = 6;
    

    public DefinirLoot()
    {
    }

    public TipoItem[] GetLootBronce()
    {
        TipoItem[] bag = new TipoItem[n_items_bronce];
        //el primer item siempre es una equipacion bronce
        bag[0] = TipoItem.EQUIPACION_BRONCE;
        bag[1] = TipoItem.EQUIPACION_BRONCE;
        bag[2] = TipoItem.MONEDAS_BRONCE;
        for (int i = 3; i < bag.Length; i++)
        {
            // Random.value is inclusive of 0 and 1, so n spans 0 to 100 and each branch's chance
            // equals its weight.
            float n = UnityEngine.Random.value * 100;
            if (n < b_monedas)
            {
                bag[i] = TipoItem.MONEDAS_BRONCE;
            }
            else if (n < (b_monedas + b_powerup))
            {
                bag[i] = TipoItem.POWERUP;
            }
            else if (n < (b_monedas + b_powerup + b_equipacion))
            {
                bag[i] = TipoItem.EQUIPACION_BRONCE;
            }
            else
            {
                // Takes n of 97 or more, including exactly 100; its share is whatever the earlier
                // weights leave below 100.
                bag[i] = TipoItem.EQUIPACION_PLATA;
            }
        }
        return bag;
    }

    /// <summary>
    /// Fixed bag with no roll: the bronze bag's first three items plus PORDOS in the last slot.
    /// </summary>
    public TipoItem[] GetLootFirstBag()
    {
        TipoItem[] bag = new TipoItem[n_items_bronce];
        bag[0] = TipoItem.EQUIPACION_BRONCE;
        bag[1] = TipoItem.EQUIPACION_BRONCE;
        bag[2] = TipoItem.MONEDAS_BRONCE;
        bag[3] = TipoItem.PORDOS;
        return bag;
    } 

    /// <summary>
    /// Five slots, so slots 3 and 4 are rolled independently against thresholds 73, 93 and 98.
    /// </summary>
    public TipoItem[] GetLootPlata()
    {
        TipoItem[] bag = new TipoItem[n_items_plata];
        bag[0] = TipoItem.EQUIPACION_PLATA;
        bag[1] = TipoItem.EQUIPACION_PLATA;
        bag[2] = TipoItem.MONEDAS_PLATA;
        for (int i = 3; i < bag.Length; i++)
        {
            float n = UnityEngine.Random.value * 100;
            if (n < p_monedas)
            {
                bag[i] = TipoItem.MONEDAS_PLATA;
            }
            else if (n < (p_monedas + p_powerup))
            {
                bag[i] = TipoItem.POWERUP;
            }
            else if ((n < (p_monedas + p_powerup + p_equipacion)))
            {
                bag[i] = TipoItem.EQUIPACION_PLATA;
            }
            else
            {
                bag[i] = TipoItem.EQUIPACION_ORO;
            }
        }
        return bag;
    }

    public TipoItem[] GetLootOro()
    {
        TipoItem[] bag = new TipoItem[n_items_oro];
        bag[0] = TipoItem.EQUIPACION_ORO;
        bag[1] = TipoItem.EQUIPACION_ORO;
        bag[2] = TipoItem.MONEDAS_ORO;
        bag[3] = TipoItem.BILLETES_ORO;
        for (int i = 4; i < bag.Length; i++)
        {
            float n = UnityEngine.Random.value * 100;
            if (n < o_monedas)
            {
                bag[i] = TipoItem.MONEDAS_ORO;
            }
            else if (n < (o_monedas + o_billetes))
            {
                bag[i] = TipoItem.BILLETES_ORO;
            }
            else if (n < (o_monedas + o_billetes + o_powerup))
            {
                bag[i] = TipoItem.POWERUP;
            }
            else if ((n < (o_monedas + o_billetes + o_powerup + o_equipacion)))
            {
                bag[i] = TipoItem.EQUIPACION_ORO;
            }
            else
            {
                // Reached only for n of 99 or more, about 1% per rolled slot.
                bag[i] = TipoItem.EQUIPACION_LEGENDARIO;
            }
        }
        return bag;
    }

    public TipoItem[] GetLootLegendario()
    {
        TipoItem[] bag = new TipoItem[n_items_legendario];
        bag[0] = TipoItem.EQUIPACION_LEGENDARIO;
        bag[1] = TipoItem.EQUIPACION_LEGENDARIO;
        bag[2] = TipoItem.MONEDAS_LEGENDARIO;
        bag[3] = TipoItem.BILLETES_LEGENDARIO;
        for (int i = 4; i < bag.Length; i++)
        {
            float n = UnityEngine.Random.value * 100;
            // Legendary weights 20+30+40+10 sum to 100 and there is no else branch, so each range
            // must keep ending at the total; the last one takes n = 100 too.
            if (n < l_monedas)
            {
                bag[i] = TipoItem.MONEDAS_LEGENDARIO;
            }
            else if (n < (l_monedas + l_billetes))
            {
                bag[i] = TipoItem.BILLETES_LEGENDARIO;
            }
            else if (n < (l_monedas + l_billetes + l_powerup))
            {
                bag[i] = TipoItem.POWERUP;
            }
            else if ((n <= (l_monedas + l_billetes + l_powerup + l_equipacion)))
            {
                bag[i] = TipoItem.EQUIPACION_LEGENDARIO;
            }
        }
        return bag;
    }

    /// <summary>
    /// Negative tiers and tiers above 3 also fall through to the legendary bag.
    /// </summary>
    public TipoItem[] GetLoot(int tier)
    {
        if (tier == 0) return GetLootBronce();
        else if(tier == 1) return GetLootPlata();
        else if(tier == 2) return GetLootOro();
        return GetLootLegendario();
    }

    public int GetMonedasBronce()
    {
        return b_monedas_cantidad;
    }

    public int GetMonedasPlata()
    {
        return p_monedas_cantidad;
    }

    public int GetMonedasOro()
    {
        return o_monedas_cantidad;
    }

    public int GetBilletesOro()
    {
        return o_billetes_cantidad;
    }

    public int GetMonedasLegendario()
    {
        return l_monedas_cantidad;
    }

    public int GetBilletesLegendario()
    {
        return l_billetes_cantidad;
    }

    /// <summary>
    /// Tiers 0, 1 and 2 give 1, 2 and 3 power-ups, 3 and above give 5; a negative tier is not
    /// guarded, so -1 yields 0.
    /// </summary>
    public int GetPowerUp(int tier)
    {
        if (tier < 3)
            return tier + 1;
        return 5;
    }

    /// <summary>
    /// Same fallthrough as GetLoot: tier 1 gives 50, and tier 7 gives the legendary 200.
    /// </summary>
    public int GetMonedas(int tier)
    {
        if (tier == 0)
            return GetMonedasBronce();
        if (tier == 1)
            return GetMonedasPlata();
        if (tier == 2)
            return GetMonedasOro();
        return GetMonedasLegendario();
    }

    /// <summary>
    /// Kept apart from the regular legendary bill amount: 25 here against 10 from
    /// GetBilletesLegendario.
    /// </summary>
    internal int GetBilletesRepetidoLegendario()
    {
        return l_billetes_repetido_cantidad;
    }
}
