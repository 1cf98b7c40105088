/*
 * Drives the shop's offer carousel. Four dot images show which quarter of the scroll view is in
 * view. After a three-second wait and one further second, the content slides by one offer width,
 * bouncing between the first and last positions. Update, the two coroutines and the scroll
 * callback hand control to each other through deberiaMoverOferta, aux1 and moviendoOferta.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TiendaScrollView : MonoBehaviour
{
    public Image Punto1;
    public Image Punto2;
    public Image Punto3;
    public Image Punto4;

    public RectTransform oferta1;
    public RectTransform oferta2;

    public RectTransform OfertasZone;
    int posicionActual;
    public bool deberiaMoverOferta = false;
    public bool moviendoOferta;
    float ofertaWidth;

    public ScrollRect myScrollRect;

    public bool aux1 = true;
    public bool palante = true;

    // Update is called once per frame
    void Update()
    {
        if (deberiaMoverOferta)
        {
            // Both coroutines clear their trigger flags before their first yield, so Update starts
            // only one per cycle.
            StartCoroutine(MueveOferta());
        }
        else if (aux1)
        {
            StartCoroutine(EsperaSegs(3));
        }
    }

    public void OnOfertaScrollViewChanged(Vector2 pos)
    {
        // Example: pos.x 0.6 falls in the third quarter, turns the third dot orange and sets
        // posicionActual to 2.
        if (pos.x < 0.25)
        {
            Punto1.color = new Color(1, 0.5f, 0);
            Punto2.color = Color.white;
            Punto3.color = Color.white;
            Punto4.color = Color.white;
            posicionActual = 0;
        }
        else if (pos.x < 0.50)
        {
            Punto1.color = Color.white;
            Punto2.color = new Color(1, 0.5f, 0);
            Punto3.color = Color.white;
            Punto4.color = Color.white;
            posicionActual = 1;
        }
        else if (pos.x < 0.75)
        {
            Punto1.color = Color.white;
            Punto2.color = Color.white;
            Punto3.color = new Color(1, 0.5f, 0);
            Punto4.color = Color.white;
            posicionActual = 2;
        }

        else
        {
            Punto1.color = Color.white;
            Punto2.color = Color.white;
            Punto3.color = Color.white;
            Punto4.color = new Color(1, 0.5f, 0);
            posicionActual = 3;
        }

        if (!moviendoOferta)
        {
            // Once the user's drag has stopped, the idle wait restarts from three seconds.
            if (myScrollRect.velocity.x == 0 )
            {
                StopAllCoroutines();
                StartCoroutine(EsperaSegs(3));
            }
        }

    }

    IEnumerator MueveOferta()
    {
        deberiaMoverOferta = false;
        int auxPos = posicionActual;
        aux1 = false;

        yield return new WaitForSeconds(1);
        moviendoOferta = true;

        float lerp = 0;
        // Direction flips only at the ends, so positions run 0, 1, 2, 3, 2, 1, 0 and so on.
        if (auxPos == 0) palante = true;
        if (auxPos == 3) palante = false;
        while (lerp < 1 && moviendoOferta)
        {
            lerp += Time.deltaTime * 1f;
            if (palante)
            {
                // Example: offer width 500 and auxPos 1 moving forward take the anchored x from
                // -500 to -1000 over about one second; every step uses oferta1's width.
                OfertasZone.anchoredPosition = Vector3.Lerp(new Vector3(-oferta1.sizeDelta.x * auxPos, 0, 0), new Vector3(-oferta1.sizeDelta.x * (auxPos + 1), 0, 0), lerp);
            }
            else
            {
                OfertasZone.anchoredPosition = Vector3.Lerp(new Vector3(-oferta1.sizeDelta.x * auxPos, 0, 0), new Vector3(-oferta1.sizeDelta.x * (auxPos - 1), 0, 0), lerp);
            }

            yield return null;
        }
        moviendoOferta = false;
        aux1 = true;

    }

    IEnumerator EsperaSegs(float amount)
    {
        aux1 = false;
        deberiaMoverOferta = false;

        yield return new WaitForSeconds(amount);
        aux1 = true;
        deberiaMoverOferta = true;


    }
}
