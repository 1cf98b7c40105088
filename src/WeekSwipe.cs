/*
 * Turns single-finger horizontal swipes into week changes on the level selector. Update records
 * where a touch began and ended. It calls OnChangeSemanaClick when the gesture finished within
 * timeWindow seconds and moved farther than 15% of the screen height. A flag flipped by
 * level-selection and settings events pauses detection.
 */
using UnityEngine;

public class WeekSwipe : MonoBehaviour
{
    public LevelSelectUIController levelSelect;

    private Vector3 fp;   //First touch position
    private Vector3 lp;   //Last touch position
    private float dragDistance;  //minimum distance for a swipe to be registered
    public float timeWindow = 75f;
    private float _initInputTime;
    private bool _inputDetected;

    private bool _swipeEnabled;

    void Start()
    {
        // Integer arithmetic: a 1920-pixel-high screen gives 288 pixels.
        dragDistance = Screen.height * 15 / 100;
    }

    void OnEnable()
    {
        _swipeEnabled = true;
        LevelSelectUIController.onLevelSelected += ToggleSwipe;
        SettingsManager.onSettingsEnabled += ToggleSwipe;
    }

    void OnDisable()
    {
        LevelSelectUIController.onLevelSelected -= ToggleSwipe;
        SettingsManager.onSettingsEnabled -= ToggleSwipe;
    }

    void Update()
    {
        if (_swipeEnabled)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                {
                    _initInputTime = Time.realtimeSinceStartup;
                    fp = touch.position;
                    lp = touch.position;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    lp = touch.position;
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    _inputDetected = true;
                    lp = touch.position;
                }
            }

            if (_inputDetected)
            {
                // Elapsed time is unscaled seconds since TouchPhase.Began, so timeWindow is in
                // seconds.
                if (Time.realtimeSinceStartup - _initInputTime <= timeWindow)
                {
                    if (Mathf.Abs(lp.x - fp.x) > dragDistance || Mathf.Abs(lp.y - fp.y) > dragDistance)
                    { //It's a drag
                        // A mostly vertical drag past the threshold is consumed without changing
                        // the week.
                        if(Mathf.Abs(lp.x - fp.x) > Mathf.Abs(lp.y - fp.y)) //if the swipe is horizontal
                        {
                            // A rightward swipe passes false and a leftward one passes true.
                            if (lp.x > fp.x)  //Right swipe
                                levelSelect.OnChangeSemanaClick(false);
                            else
                            //Left swipe
                                levelSelect.OnChangeSemanaClick(true);
                        }
                    }

                    _inputDetected = false;
                }
            }
        }
    }

    void ToggleSwipe()
    {
        // It flips rather than sets, so two notifications restore the previous state; OnEnable
        // always re-enables it.
        _swipeEnabled = !_swipeEnabled;
    }
}
