/*
 * Wraps one equipment entry, keyed by tier, indice and parte, together with the UI button
 * GameObject created for it. A button must be attached with AsignarBoton before ActivarBoton,
 * CallOnClick or SetTickActive, because each of those reaches into that GameObject. CompareTo lets
 * lists of entries be sorted by the three-part key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BotonesCreados : IComparable
{
    ushort tier;
    ushort indice;
    ushort parte;

    int bonusParada;
    int bonusOro;

    bool showNew;

    GameObject botonAsociado;

    public BotonesCreados(ushort t, ushort i, ushort p)
    {
        tier = t;
        indice = i;
        parte = p;
    }

    /// <summary>
    /// Orders by tier first, then indice, then parte; for example (1,5,0) sorts before (2,0,0), and
    /// (1,5,0) sorts before (1,5,3). A null argument makes this entry compare greater, and any
    /// object that is not a BotonesCreados throws ArgumentException.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }

        BotonesCreados otherBotonesCreados = obj as BotonesCreados;
        if (otherBotonesCreados != null)
        {
            int tierCompared = this.tier.CompareTo(otherBotonesCreados.tier);
            if (tierCompared != 0)
            {
                return tierCompared;
            }
            else
            {
                int indiceCompared = this.indice.CompareTo(otherBotonesCreados.indice);
                if (indiceCompared != 0)
                {
                    return indiceCompared;
                }
                else
                {
                    return this.parte.CompareTo(otherBotonesCreados.parte);
                }
            }
        }
        else
            throw new ArgumentException("Object is not a BotonesCreados");
    }

    /// <summary>
    /// Returns true only when all three parts match; the ushort fields are widened to int for the
    /// comparison, so a negative argument never matches.
    /// </summary>
    public bool ComprobarIgual(int t, int i, int p)
    {
        if (tier==t)
        {
            if (indice==i)
            {
                if (parte==p)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public bool EstaBotonCreado()
    {
        if (botonAsociado != null)
            return true;
        else
            return false;
    }

    public void AsignarBoton(GameObject b)
    {
        botonAsociado = b;
    }

    /// <summary>
    /// Shows or hides the button and, with setFirstSib, makes it the first child of its parent. The
    /// new-label check below runs whether the button is being shown or hidden.
    /// </summary>
    public void ActivarBoton(bool b, bool setFirstSib)
    {
        botonAsociado.SetActive(b);
        if (setFirstSib)
        {
            botonAsociado.transform.SetAsFirstSibling();
        }

        //activar text new
        if (GameManager.Instance.player.CheckOnNewEquipation(tier,indice,parte))
        {
            // The label is turned on only when the player data reports this tier, indice and parte
            // as new equipment; nothing here turns it off.
            botonAsociado.GetComponent<CartaEquipacion>().ActivateNewText(tier, indice, parte);

        }
    }

    public bool GetShowNew()
    {
        return showNew;
    }

    public void CallOnClick()
    {
        // Runs the Button's onClick listeners directly through Invoke, without any pointer event.
        botonAsociado.GetComponent<Button>().onClick.Invoke();
    }

    public void SetTickActive(bool b)
    {
        botonAsociado.GetComponent<CartaEquipacion>().SetTickActive(b);
    }

}
