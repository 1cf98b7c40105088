/*
 * Editor-created asset holding the shop's configuration: arrays of priced items per category, four
 * billetes amounts and the packs, including daily, weekly and monthly ones. It only stores
 * inspector-set values; ItemTienda and PackTienda give each entry's shape, and every amount uses
 * ProtectedInt.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TiendaSettings", menuName = "TiendaSettings")]
[System.Serializable]
public class TiendaSettings : ScriptableObject
{
    public ItemTienda[] bolsas;
    public ItemTienda[] energia;
    public ItemTienda[] monedas;

    public ItemTienda[] powerUpsPremonicion;
    public ItemTienda[] powerUpsQuesito;
    public ItemTienda[] powerUpsPorDos;
    public ItemTienda[] powerUpsEscarcha;

    [Space]
    public ProtectedInt billetes_1;
    [Space]
    public ProtectedInt billetes_2;
    [Space]
    public ProtectedInt billetes_3;
    [Space]
    public ProtectedInt billetes_4;

    [Space]
    [Header("PACKS")]
    public PackTienda pack1;
    public PackTienda pack2;
    public PackTienda pack3;
    public PackTienda pack4;

    public PackTienda daily1;
    public PackTienda daily2;
    public PackTienda daily3;

    public PackTienda weekly1;
    public PackTienda weekly2;

    public PackTienda monthly1;
    public PackTienda monthly2;
}
