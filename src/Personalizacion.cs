/*
 * Drives the customization screen. It cycles a preview through five named kits, applies name and
 * number edits to the model, changes skin and saves before leaving for Home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Personalizacion : MonoBehaviour
{
    public EquiparPortero portero;
    
    private int EquipacionSeleccionada = 0;
    private string[] nombreEquipacionesPreview = { "crimson", "dolphin", "kodak", "quake", "sailor" };

    private IEnumerator Start()
    {
        // The first kit is applied one frame after Start begins.
        yield return null;
        portero.VestirEquipationEntera(nombreEquipacionesPreview[EquipacionSeleccionada], EquipacionSeleccionada);
    }

    public void OnNombreChanged(string nombre)
    {
        // Empty names and names containing a space are ignored. Others go to the model in upper
        // case.
        if (!nombre.Contains(" ") && nombre.Length > 0)
        {
            nombre = nombre.ToUpper();
            portero.CambiarNombre(nombre);
        }
    }

    public void OnNumeroChanged(string number)
    {
        if (number.Length > 0) portero.CambiarDorsal(number);
    }

    public void OnNextEquipacionButton()
    {
        EquipacionSeleccionada++;
        // The index wraps around, so next from 4 goes to 0 and previous from 0 goes to 4.
        if (EquipacionSeleccionada >= nombreEquipacionesPreview.Length) EquipacionSeleccionada = 0;
        portero.VestirEquipationEntera(nombreEquipacionesPreview[EquipacionSeleccionada], EquipacionSeleccionada);
    }

    public void OnPrevEquipacionButton()
    {
        EquipacionSeleccionada--;
        if (EquipacionSeleccionada < 0 ) EquipacionSeleccionada = nombreEquipacionesPreview.Length - 1;
        portero.VestirEquipationEntera(nombreEquipacionesPreview[EquipacionSeleccionada], EquipacionSeleccionada);
    }

    public void OnNextPielButton()
    {
        // The skin index returned by the model is stored in the player's current equipment.
        GameManager.Instance.player.GetCurrentEquipation().SetSkin(portero.ChangeSkin(true));
    }

    public void OnPrevPielButton()
    {
        GameManager.Instance.player.GetCurrentEquipation().SetSkin(portero.ChangeSkin(false));
    }

    public void OnExitbutton()
    {
        // Leaving needs a non-empty name and a number above 0. Otherwise the button does nothing.
        if(GameManager.Instance.player.GetName().Length>0 && GameManager.Instance.player.GetNumber()>0)
        {
            portero.Guardar();
            SceneLoader.Instance.LoadScene("Home");
        }
    }
}
