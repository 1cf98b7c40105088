/*
 * Serializable plain data for one team: names, a key, int indices and standing counters; nothing
 * here keeps points, matches or goals consistent with each other.
 */
using UnityEngine;

[System.Serializable]
public class TeamInfo
{
    [SerializeField] public string name;
    [SerializeField] public string nameAbreviado;
    [SerializeField] public int key;

    [SerializeField] public int chapa;
    [SerializeField] public int bandera;

    [SerializeField] public int puntos, clasificacion;
    [SerializeField] public int partidosGanados, partidosEmpatados, partidosPerdidos;
    [SerializeField] public int golesFavor, golesContra;

    [SerializeField] public int formacion;
    [SerializeField] public int dificultadIA;

}
