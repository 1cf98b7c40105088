/*
 * Serializable shop entry: price, quantity received, and a currency type flag.
 */
using UnityEngine;

[System.Serializable]
public class ItemTienda
{
    [SerializeField] public ProtectedInt price;
    [SerializeField] public ProtectedInt quantityToReceive;
    public bool isHardCurrency;
}
