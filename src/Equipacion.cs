/*
 * Serializable holder of four kit textures and the text colour drawn over them, black unless set.
 */
using UnityEngine;
using System;

[Serializable]
public class Equipacion
{
    public Texture Camiseta;
    public Texture Pantalon;
    public Texture Calcetines;
    public Texture Botas;
    public Color ColorTexto = Color.black;
}
