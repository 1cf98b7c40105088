/*
 * Holds one loot entry. The constructor sets its item type, amount and icon; the bonuses start at
 * 0 and the repeat flag at false, and they change only through the setters. Every getter and
 * setter reads or writes one field with no checks.
 */
using UnityEngine;

public class LootBolsa
{
    int _cantidad;
    TipoItem _tipo;
    Sprite _icon;

    int _bonusParada;
    int _bonusOro;

    bool _gearRepeat;

    public LootBolsa(TipoItem tipo, int cantidad, Sprite icon)
    {
        _cantidad = cantidad;
        _tipo = tipo;
        _icon = icon;
    }

    public int GetCantidad()
    {
        return _cantidad;
    }

    public Sprite GetIcon()
    {
        return _icon;
    }

    public TipoItem GetTipoItem()
    {
        return _tipo;
    }

    public int GetBonusParada()
    {
        return _bonusParada;
    }

    public int GetBonusOro()
    {
        return _bonusOro;
    }

    public bool IsRepeated()
    {
        return _gearRepeat;
    }

    public void SetBonusParada(int b)
    {
        _bonusParada = b;
    }

    public void SetBonusOro(int b)
    {
        _bonusOro = b;
    }

    public void SetTipo(TipoItem tipo)
    {
        _tipo = tipo;
    }

    public void SetCantidad(int q)
    {
        _cantidad = q;
    }

    public void SetIcon(Sprite s)
    {
        _icon = s;
    }

    /// <summary>
    /// The repeat flag can only be turned on; nothing in this class clears it.
    /// </summary>
    public void SetRepeat()
    {
        _gearRepeat = true;
    }
}
