/*
 * Shows a points bar of up to sixteen segments that fills one segment at a time, raising
 * onBarFilled after a partial fill and onCounterReady when it is full. The segment row is shown
 * when the next shot starts and hidden when the shot ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BarraMotivacion : MonoBehaviour
{
    public Transform BarritasParent;
    public GameObject BarraProceso, BarraCompleta;
    public Text pointsText;
    public UnscaledTimeScaleAnimation scaleAnimation;
    int barritasActuales=0;
    public static System.Action onBarFilled;
    public static System.Action onCounterReady;

    private void Awake()
    {
        // barritasActuales starts at 0, so every segment begins hidden.
        for (int i=0; i< BarritasParent.childCount; i++)
        {
            BarritasParent.GetChild(i).gameObject.SetActive(i < barritasActuales);
        }

    }

    private void OnEnable()
    {
        LevelManager.onNextShoot += ShowBarra; 
        ShootManager.eventShootEnd += HideBarra; 
    }
    private void OnDisable()
    {
        LevelManager.onNextShoot -= ShowBarra;
        ShootManager.eventShootEnd -= HideBarra;
    }
    public void SetNumBarritas(int numBarritas)
    {
        StartCoroutine(SetNumBarritasCoroutine(numBarritas));
    }


    IEnumerator SetNumBarritasCoroutine(int numBarritas)
    {
        // Counts above 16 are held at 16; the request is then dropped if it is unchanged, negative
        // or more than the child count.
        if (numBarritas >= 16)
            numBarritas = 16;
        if (barritasActuales!=numBarritas && numBarritas>=0 && numBarritas <= BarritasParent.childCount)
        {
            for (int i=0; i<BarritasParent.childCount; i++){
                int barrita = i + 1;
                BarritasParent.GetChild(i).gameObject.SetActive(barrita<= numBarritas);
                if (barrita > barritasActuales && barrita <= numBarritas)
                {
                    // Only newly lit segments wait, 0.1 s each in real time so paused game time
                    // does not stall the fill; going from 3 to 6 takes about 0.3 s, and going down
                    // is instant.
                    yield return new WaitForSecondsRealtime(0.1f);
                }
            }
                barritasActuales = numBarritas;
                if (barritasActuales == 16)
                {
                    ActivarBarraCompleta(true);
                }
                else if(barritasActuales>0 && onBarFilled!=null)
                {
                    onBarFilled();
                }
            
        }
    }

    public void SetPoints(int pointsAchieved)
    {
        pointsText.text = "+" + pointsAchieved+"!";
        pointsText.GetComponent<Animation>().Play("FadeUp");
    }
    public void ActivarBarraCompleta(bool activar)
    {
        if (activar)
        {
            BarraCompleta.SetActive(true);
            if (onCounterReady != null)
            {
                onCounterReady();
            }
        }
        else
        {
            BarraCompleta.SetActive(false);
            // Clearing the full bar also empties all segments.
            SetNumBarritas(0);
        }
    }
    void HideBarra()
    {
        BarritasParent.gameObject.SetActive(false);
    }

    void ShowBarra()
    {
        BarritasParent.gameObject.SetActive(true);
    }

    internal void PlayHightlightAnim()
    {
        scaleAnimation.ActivateAnimation();
    }

    internal void StopHightLightAnim()
    {
        scaleAnimation.DisableAnimation();
    }
}
