/*
 * Drains an Image's fill from full to empty over a timing window tied to a ball's travel time.
 * SetTiming sets the times and resets the drain, then Activate starts counting. FixedUpdate waits
 * for the window to open and lowers fillAmount each physics step, and it holds the fill at 0
 * whenever the drain is not running.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quesito : MonoBehaviour 
{
    public LevelManager levelManager;
    public TrailRenderer trail;

    float saveTime;
    float ballTime;
    float totalTime;
    float time;
    float timeSinceActivate;
    bool running;
    Image myImage;

    void Start()
    {
        myImage = GetComponent<Image>();
    }

    private void FixedUpdate()
    {
        if (running)
        {
            // The drain starts at ballTime minus saveTime minus the good share of ballTime; with
            // ballTime 2, saveTime 0.5 and goodInterval 0.1, it starts 2 - (0.5 + 0.2) = 1.3 s
            // after Activate.
            if (timeSinceActivate >= ballTime - (saveTime + (ballTime * levelManager.pointsManager.goodInterval)))
            {
                if (time <= totalTime)
                {
                    myImage.fillAmount = (totalTime - time) / totalTime;
                    time += Time.fixedDeltaTime;
                }
                else
                {
                    running = false;
                }
            }
            timeSinceActivate += Time.fixedDeltaTime;
        }
        else
        {
            myImage.fillAmount = 0;
        }
    }

    public void SetTiming(float save, float ball)
    {
        saveTime = save;
        ballTime = ball;
        // The window is twice the good share of the ball time, so ball 2 with goodInterval 0.1
        // gives 0.4 s.
        totalTime = levelManager.pointsManager.goodInterval * ball * 2;
        Debug.Log("ballTime: " + ball + "\ntotalTime: " + totalTime + "\nsaveTime: " + save);
        time = 0;
    }

    public void Activate()
    {
        running = true;
        timeSinceActivate = 0;
    }

}
