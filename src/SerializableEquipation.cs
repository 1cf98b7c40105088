/*
 * Holds an Equipation's private state in public fields so it can be serialized, and rebuilds one
 * with ToEquipation. currentBonus is not stored and is recomputed instead.
 */
using UnityEngine;

[System.Serializable]
public class SerializableEquipation
{
    public string Camiseta;
    public string Pantalon;
    public string Calcetines;
    public string Botas;
    public string Guantes;

    public int tierCamiseta;
    public int tierPantalon;
    public int tierGuantes;
    public int tierBotas;

    public int bonifCamiseta;
    public int bonifPantalon;
    public int bonifGuantes;
    public int bonifBotas;

    public int currentSkin;

    public SerializableEquipation(Equipation e)
    {
        Camiseta = e.GetCamiseta();
        Pantalon = e.GetPantalones();
        Calcetines = e.GetCalcetines();
        Botas = e.GetBotas();
        Guantes = e.GetGuantes();

        tierCamiseta = e.GetTierCamiseta();
        tierPantalon = e.GetTierPantalones();
        tierGuantes = e.GetTierGuantes();
        tierBotas = e.GetTierBotas();

        bonifCamiseta = e.GetBonusCamiseta();
        bonifPantalon = e.GetBonusPantalon();
        bonifGuantes = e.GetBonusGuantes();
        bonifBotas = e.GetBonusBotas();

        currentSkin = e.GetSkin();
    }

    public Equipation ToEquipation()
    {
        // Starts from the defaults and overwrites every part. Each setter recomputes the bonus, so
        // the result matches the restored tiers, while SetSkin only stores the index.
        Equipation aux = new Equipation();
        aux.SetCamiseta(Camiseta, tierCamiseta, bonifCamiseta);
        aux.SetPantalon(Pantalon, tierPantalon, bonifPantalon);
        aux.SetGuantes(Guantes, tierGuantes, bonifGuantes);
        aux.SetBotas(Botas, Calcetines, tierBotas, bonifBotas);
        aux.SetSkin(currentSkin);
        return aux;
    }
}
