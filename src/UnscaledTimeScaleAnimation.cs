/*
 * Pulses the object's scale between its starting scale and goalScale, back and forth without end.
 * It uses unscaled time, so it keeps running when Time.timeScale is 0.
 */
using UnityEngine;

public class UnscaledTimeScaleAnimation : MonoBehaviour
{
  public Vector3 goalScale;
  public float timeToGoal; // The time has to be positive
  public bool activateAtAwake;
  private Vector3 originalScale;


  private bool _enabled;
  private bool _forward;
  private float currentLerp;
  private Transform _cachedTransform;

  private void Awake()
  {
    _cachedTransform = transform;
    if (activateAtAwake)
    {
      ActivateAnimation();
    }
  }

  public void ActivateAnimation()
  {
    // The current scale is captured on each activation and becomes the low end of the pulse.
    originalScale = _cachedTransform.localScale;
    _enabled = _forward = true;
    currentLerp = 0;
  }

  public void DisableAnimation()
  {
    _enabled = false;
    currentLerp = 0;
    // A zero originalScale means the animation was never activated, so the scale falls back to
    // one.
    if (originalScale != Vector3.zero)
    {
      _cachedTransform.localScale = originalScale;
    }
    else
    {
      _cachedTransform.localScale = Vector3.one;
    }
  }

	// Update is called once per frame
	void Update ()
  {
		if (_enabled)
    {
      // Vector3.Lerp clamps t to 0–1, so the small overshoot of currentLerp past the ends never
      // scales beyond either end.
      _cachedTransform.localScale = Vector3.Lerp(originalScale, goalScale, currentLerp);
      if (_forward)
      {
        // Each half-cycle takes about timeToGoal seconds. For example, 0.5 gives a full
        // grow-and-shrink of about 1 s.
        currentLerp += Time.unscaledDeltaTime / timeToGoal;
        if (currentLerp > 1f)
        {
          _forward = false;
        }
      }
      else
      {
        currentLerp -= Time.unscaledDeltaTime / timeToGoal;
        if (currentLerp < 0)
        {
          _forward = true;
        }
      }
    }
	}
}
