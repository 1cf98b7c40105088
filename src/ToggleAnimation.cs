/*
 * Button handlers that flip two objects on or off. The check uses activeInHierarchy, so under an
 * inactive parent a toggle always activates.
 */
using UnityEngine;

public class ToggleAnimation : MonoBehaviour
{

    public GameObject AnimacionAparicion;
    public GameObject AnimacionApertura;

    public void ToggleAparicion()
    {
        AnimacionAparicion.SetActive(!AnimacionAparicion.activeInHierarchy);
    }

    public void ToggleApertura()
    {
        AnimacionApertura.SetActive(!AnimacionApertura.activeInHierarchy);

    }


}
