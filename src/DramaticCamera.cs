/*
 * Gives the match camera a short dramatic move on a perfect save. On a PERFECT grade it either
 * glides toward the saved target zone or, outside training, cuts to one of three preset front
 * angles and may slide toward the target. Both paths run slow motion for the goalkeeper's
 * perfect-save clip length. ResetPosition restores the pose captured in Start; it is hooked to
 * CinematicManager.onSceneFaded on levels not divisible by 5 and to LevelManager.onNextShoot on
 * every fifth level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DramaticCamera : MonoBehaviour
{
    private Vector3 _initialPosition;
    private Vector3 _initialRotation;

    private Vector3 dramaticInitialPosition;
    private Vector3 dramaticInitialRotation;
    public float dramaticPosX, dramaticRotY;

    public LevelManager lm;

    public bool doLerp;

    public GameObject cameraFlashes;
    void Start()
    {
        _initialPosition = GetComponent<Transform>().position;
        _initialRotation = GetComponent<Transform>().eulerAngles;

        // Preset world-space front pose; the side angles are this pose shifted on x by
        // dramaticPosX and yawed by dramaticRotY.
        dramaticInitialPosition = new Vector3(0f, 4.347717f, -44.757f);
        dramaticInitialRotation = new Vector3(24.091f, 180, 0);
    }
    void OnEnable()
    {
        PointsManager.onParada += OnParadaPerfect;
        // OnDisable repeats this test, so currentLevel must stay the same while the camera is
        // enabled, or the handler removed will differ from the one added.
        if (GameManager.Instance.currentLevel % 5 != 0)
        {
            CinematicManager.onSceneFaded += ResetPosition;
        }

        else
        {
            LevelManager.onNextShoot += ResetPosition;
        }
    }

    void OnDisable()
    {
        PointsManager.onParada -= OnParadaPerfect;
        if (GameManager.Instance.currentLevel % 5 != 0)
        {
            CinematicManager.onSceneFaded -= ResetPosition;
        }
        else
        {
            LevelManager.onNextShoot -= ResetPosition;
        }
    }

    void OnParadaPerfect(PARADA p)
    {
        // The perfect-timing tutorial keeps the camera still.
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPerfectTimingTutorial())
            return;

        if (p == PARADA.PERFECT)
        {
            // Stops any camera move still running from an earlier perfect save before starting a
            // new one, and ends its slow motion, which the stopped coroutine would have ended.
            StopAllCoroutines();
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            // A value below 0.5 always glides. Otherwise the front camera is used only outside
            // training, so in training half of the perfect saves get no move.
            float r = UnityEngine.Random.Range(0.0f, 1.0f);
            if (r < 0.5)
            {

                // Targets are stored three per goal target: index = targetType + (target - 1) * 3;
                // for example, target 2 with type 1 gives 1 + 3 = 4.
                Vector3 target = lm.targets[(int)lm.GetCurrentShoot().GetTargetType() + ((int)lm.GetCurrentShoot().GetTarget() - 1) * 3].position;
                // Subtracting (0, -2, 3) lifts the point by 2 and pulls it back 3 along z.
                target -= new Vector3(0, -2, +3);
                StartCoroutine(MoveCameraTo(target));
            }
            else if (!LevelManager.IsTraining())
            {
                Vector3 target = lm.targets[(int)lm.GetCurrentShoot().GetTargetType() + ((int)lm.GetCurrentShoot().GetTarget() - 1) * 3].position;
                // Lifts the point by 2 and pushes it 4 along z for the front view.
                target += new Vector3(0, 2, 4);

                StartCoroutine(SwitchToFrontCamera(target));
            }
        }
    }
    /// <summary>
    /// Lerps from the current position each frame with a growing t, so the move eases out and ends
    /// on Destination after about one scaled second, roughly 2.5 real seconds at a 0.4 time scale.
    /// </summary>
    IEnumerator MoveCameraTo(Vector3 Destination)
    {
        float lerp = 0;
        StartCoroutine(SlowFastMo());
        do
        {
            lerp += Time.deltaTime;
            transform.position = Vector3.Lerp(transform.position, Destination, lerp);
            yield return null;
        } while (lerp < 1);
    }

    /// <summary>
    /// Slows time to 0.4 and scales the physics step with it (0.02 × 0.4 = 0.008) for the save
    /// length. WaitForSeconds counts scaled time, so a 1 s save lasts 2.5 real seconds before
    /// normal speed returns.
    /// </summary>
    IEnumerator SlowFastMo()
    {
        float saveTime = lm.shootManager.gkAnimation.GetSaveTime();
        Time.timeScale = 0.4f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        yield return new WaitForSeconds(saveTime);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }

    IEnumerator SwitchToFrontCamera(Vector3 Destination)
    {
        float lerp = 0;
        // Above 0.66 the pose shifts by minus dramaticPosX with negative yaw; above 0.33 it uses
        // the preset; otherwise it shifts the other way. Each side shot also moves the destination
        // half as far in the same direction.
        float r = UnityEngine.Random.Range(0.0f, 1.0f);
        if (!LevelManager.IsTraining())
        {
            cameraFlashes.SetActive(true);
        }



        Vector3 initialPosition;
        if (r > 0.66f)
        {
            transform.position = dramaticInitialPosition - new Vector3(dramaticPosX, 0, 0);
            initialPosition = dramaticInitialPosition - new Vector3(dramaticPosX, 0, 0);
            transform.eulerAngles = dramaticInitialRotation - new Vector3(0, dramaticRotY, 0);
            Destination -= new Vector3(dramaticPosX / 2, 0, 0);
        }
        else if (r > 0.33f)
        {
            transform.position = dramaticInitialPosition;
            initialPosition = dramaticInitialPosition;
            transform.eulerAngles = dramaticInitialRotation;
        }
        else
        {
            transform.position = dramaticInitialPosition + new Vector3(dramaticPosX, 0, 0);
            initialPosition = dramaticInitialPosition + new Vector3(dramaticPosX, 0, 0);
            transform.eulerAngles = dramaticInitialRotation + new Vector3(0, dramaticRotY, 0);
            Destination += new Vector3(dramaticPosX / 2, 0, 0);
        }
        StartCoroutine(SlowFastMo());
        // Half the time the camera holds the cut angle; otherwise it slerps toward the target over
        // about one scaled second.
        if (UnityEngine.Random.Range(0f, 1f) < 0.5)
        {
            doLerp = true;
        }
        else
        {
            doLerp = false;
        }
        if (doLerp)
        {
            do
            {
                lerp += Time.deltaTime * 1;
                transform.position = Vector3.Slerp(initialPosition, Destination, lerp);
                yield return null;
            } while (lerp < 1);
        }
    }
    /// <summary>
    /// Restores the start pose and hides the flashes outside training.
    /// </summary>
    void ResetPosition()
    {
        transform.position = _initialPosition;
        transform.eulerAngles = _initialRotation;
        if (!LevelManager.IsTraining() && cameraFlashes != null)
        {
            cameraFlashes.SetActive(false);
        }
    }
    /// <summary>
    /// Overload taking an opponent scene; it restores the pose but leaves the flashes as they are.
    /// </summary>
    void ResetPosition(OPPONENT_SCENE o)
    {
        Debug.Log("Reset");
        transform.position = _initialPosition;
        transform.eulerAngles = _initialRotation;
    }
}
