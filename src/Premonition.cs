using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a marker at the target post for TimeShowing seconds before the shot.
/// </summary>
public class Premonition : MonoBehaviour
{
    public GameObject[] children;//PostedPoints final
    public GameObject premonition;//Lo encendemos y se pone en el punto a predecir
    public float TimeShowing = 5;//cuanto tiempo se mantiene desde que se prepara el remate hasta que empieza a lanzar
    public void Premonicion(int target)//se lama para colocar y encednder la premonición
    {
        // target must be a valid index into children.
        premonition.transform.position = children[target].transform.position;
        premonition.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(WaitAndDissapear(target));
    }
    IEnumerator WaitAndDissapear(int target)//espera el timepo de muestra y la apaga
    {
        // A new call stops the old wait, so each marker shows for the full TimeShowing.
        yield return new WaitForSeconds(TimeShowing);
        premonition.SetActive(false);
    }
    
}
