/*
 * Picks one random RGB colour on Awake and applies it to each listed renderer's own material
 * instance, so all share one tint.
 */
using UnityEngine;

public class HairRecolor : MonoBehaviour
{
    public Renderer[] matsToRecolor;

    void Awake()
    {
        float r = Random.Range(0f, 1f);
        float g = Random.Range(0f, 1f);
        float b = Random.Range(0f, 1f);

        for (int i = 0; i < matsToRecolor.Length; i++)
        {
            matsToRecolor[i].material.SetColor("_Color", new Color(r, g, b));
        }
    }
}
