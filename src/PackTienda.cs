/*
 * Serializable contents of one shop pack: billetes, bolsas, power-ups and energy amounts.
 */
using UnityEngine;

[System.Serializable]
public class PackTienda
{
    [SerializeField] public ProtectedInt billetes;
    [SerializeField] public BolsaPack[] bolsas;
    [SerializeField] public ProtectedInt powerUps;
    [SerializeField] public ProtectedInt energy;
}
