/*
 * Swings a needle back and forth about its z axis between two angles once SetParameters supplies
 * the range, stepping on a timed loop that runs only while the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimacionAgujaVelMedia : MonoBehaviour
{
    public float rangeMin;
    public float rangeMax;
    public bool start = false;
    public bool keepAnimating = true;
    public float timeToWait = 0.01f;
    public bool goUp = true;
    public float speed = 200;


    private void OnEnable()
    {
        StartCoroutine(StartAnimation());
    }

    private void OnDisable()
    {
        // The loop stops here (a disabled component keeps its coroutines) and OnEnable starts it
        // again; clearing start means the needle stays still until SetParameters is called again.
        StopAllCoroutines();
        start = false;
    }

    IEnumerator StartAnimation()
    {

        while (keepAnimating)
        {
            if (start)
            {
                float auxRotation = transform.eulerAngles.z;
                // eulerAngles.z comes back in 0–360, so 350 becomes -10 to compare against signed
                // limits.
                auxRotation = (auxRotation > 180) ? auxRotation - 360 : auxRotation;

                if (goUp)
                {

                    transform.eulerAngles += new Vector3(0, 0, UnityEngine.Time.deltaTime * speed);
                    // The limit is checked on the angle read before this step, so the needle can
                    // pass rangeMax by one step before it turns.
                    if (auxRotation >= rangeMax)
                        goUp = false;
                }
                else
                {
                    transform.eulerAngles -= new Vector3(0, 0, UnityEngine.Time.deltaTime * speed);
                    if (auxRotation <= rangeMin)
                        goUp = true;
                }
            }

            // Each step moves by deltaTime times speed, where deltaTime is the last frame's
            // duration, not timeToWait.
            yield return new WaitForSeconds(timeToWait);
        }

    }

    public void SetParameters(float rMin, float distance, float t, float s)
    {
        // Example: SetParameters(-30, 60, t, s) swings the needle between -30 and 30 degrees.
        rangeMin = rMin;
        rangeMax = rMin + distance;
        timeToWait = t;
        speed = s;
        start = true;
    }
}
