/*
 * Ramps Time.timeScale along one of two animation curves. Acelerate or Decelerate resets the clock
 * and arms one ramp. Update then evaluates that curve at the elapsed time, writing both timeScale
 * and slowMo, until the clock passes one second. Pausing freezes the ramp where it is. In training
 * levels the clock resets but no ramp starts. Awake stores the last created instance in Instance.
 */
using UnityEngine;

public class SlowMotionController : MonoBehaviour
{
	public static SlowMotionController Instance;

	[Range(0,1)]
	public float slowMo = 1;
    public bool doSlowMotion = true;
	public AnimationCurve acelerateCurve;
	public AnimationCurve decelerateCurve;
	public PowerUpsManager panelPowerUps;

    bool pause;
	bool acelerate;
	bool decelerate;
	float time;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (acelerate)
		{
			if (!pause)
			{
				Time.timeScale = slowMo = acelerateCurve.Evaluate(time);
				// Time.deltaTime is scaled by timeScale, so the ramp clock runs slower while time
				// is slowed. At a timeScale of 0.5, one curve-second takes about two real seconds.
				time += Time.deltaTime;
				if (time > 1.0f)
					acelerate = decelerate = false;
			}
		}
		else if(decelerate)
		{
			if (!pause)
			{
				Time.timeScale = slowMo = decelerateCurve.Evaluate(time);
				time += Time.deltaTime;
				if (time > 1.0f)
					decelerate = acelerate = false;
			}
		}
	}

	public void Acelerate()
	{
        if (doSlowMotion)
        {
            time = 0;

            if(!LevelManager.IsTraining())
            acelerate = true;
        }
        else
        {
            // When slow motion is switched off, this call does not ramp; it only switches slow
            // motion back on, so it takes effect from the next call onward.
            decelerate = false;
            doSlowMotion = true;
        }
	}

	public void Decelerate()
    {
        if (doSlowMotion)
        {
            time = 0;
            // A ramp still speeding up from the last Acelerate gives way to this one.
            acelerate = false;

            if (!LevelManager.IsTraining())
                decelerate = true;

            panelPowerUps.Activate(true);
        }
	}

	public void Reset()
	{
		// Only the field is reset; Time.timeScale keeps its current value.
		slowMo = 1;
	}

	public void SetSlowMotion(bool b)
	{
		doSlowMotion = b;
	}

	public void HidePowerUpAndResetSlowMo()
	{
		decelerate = false;
		panelPowerUps.Activate(false);
		// Stops any deceleration and snaps time back to normal speed along with hiding the
		// power-up panel.
		Time.timeScale = slowMo = 1;
	}

	public void SetPause(bool b)
	{
		pause = b;
	}

	public bool IsGamePaused()
	{
		return pause;
	}
}
