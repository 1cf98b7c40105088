/*
 * Grades the goalkeeper's save timing on each shot and turns good and perfect saves into points
 * that fill a motivation bar toward a counter-attack. The shot-begin event resets the per-shot
 * flags and derives the save time and the widths of the perfect and good windows from the shot's
 * curve time. FixedUpdate then compares the ball's remaining time with those windows and moves
 * _currentState through TOO_SOON, GOOD, PERFECT and TOO_LATE, raising each entry event once.
 * EvaluateInput freezes that state as the last result, scores it, raises onParada and refreshes
 * the bar after the save animation time. A counter becomes ready when current points reach the
 * maximum set by SetMaxPoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointsManager : MonoBehaviour
{
    public float perfectInterval;
    public float goodInterval;

    float saveTime;
    float perfectTime;
    float goodTime;

    private int totalPoints;
    private int currentPoints;
    private int maxPoints;

    /// <summary>
    /// Static so that GetLastParada can serve callers without a reference. It starts as TOO_LATE in
    /// Start and returns to TOO_LATE on every no-input event.
    /// </summary>
    static PARADA _lastParada;
    
    /// <summary>
    /// Rewritten every physics step while a shot is live; EvaluateInput copies it into _lastParada.
    /// </summary>
    static PARADA _currentState;
    public static Action<PARADA> onParada;
    public static Action onCounterReady;
    public static Action onGoodEnter;
    public static Action onPerfectEnter;
    public static Action onTooLateEnter;

    public BarraMotivacion barraUI;
    public Transform ballTransform;
    /// <summary>
    /// Base points for a good save. A perfect save is 3/2 of base plus bonus, in integer maths.
    /// </summary>
    private int pointsGood = 20;

    public ShootManager shoot;
    public TrainingSimulation trainingSimulation;
    public GKAnimationManager gkAnimation;
    /// <summary>
    /// Set by ActivatePorDos and cleared by DesactivatePorDos; while set, a good award doubles and
    /// a perfect award becomes three times base plus bonus.
    /// </summary>
    private bool usePorDos;

    private bool _saveAfterPerfect;
    private bool _saveDone;
    private bool _shooting;

    private bool _perfectCalled;
    private bool _goodCalled;
    private bool _lateCalled;
    private bool _goodAfterPerfect;

    private float timePercentage;
    private int achievedPoints;

    private void Start()
    {
        if (gkAnimation == null)
        {
            gkAnimation = GameObject.Find("GameplayGoalkeeper").GetComponent<GKAnimationManager>();
        }

        if (LevelManager.IsTraining())
        {
            trainingSimulation = GameObject.Find("TrainingSimulation").GetComponent<TrainingSimulation>();
        }

        _saveDone = false;
        _lastParada = PARADA.TOO_LATE;
    }

    private void OnEnable()
    {
        ShootManager.eventShootBegin += OnShootBegin;
        GKAnimationManager.onNoInput += OnNoInput;
    }

    private void OnDisable()
    {
        ShootManager.eventShootBegin -= OnShootBegin;
        GKAnimationManager.onNoInput -= OnNoInput;
    }

    void OnShootBegin()
    {
        timePercentage = 1;
        saveTime = gkAnimation.GetSaveTime();
        // Each window is a fraction of the shot's total curve time. For example, perfectInterval
        // 0.1 on a 2 s curve gives perfectTime 0.2 s on each side of saveTime.
        perfectTime = perfectInterval * shoot.GetTotalCurveTime();
        goodTime = goodInterval * shoot.GetTotalCurveTime();
        _currentState = PARADA.TOO_SOON;
        _shooting = true;
        _lateCalled = _goodCalled = _perfectCalled = _goodAfterPerfect = false;
        _saveAfterPerfect = false;
        _saveDone = false;
    }

    void OnNoInput()
    {
        _lastParada = PARADA.TOO_LATE;
    }

    void FixedUpdate()
    {
        if (_shooting && !_saveDone)
        {
            float remTime = shoot.GetRemainingTime();
            // The ratio grows past 1 as the ball nears the end. A remaining time of zero gives
            // float infinity or NaN rather than an exception.
            timePercentage = saveTime / remTime;
            
            // Perfect is the band saveTime ± perfectTime. With saveTime 1.0 and perfectTime 0.2
            // that is 0.8 to 1.2 s remaining, and it is entered once per shot.
            if (remTime > saveTime - perfectTime && remTime < saveTime + perfectTime && !_perfectCalled)
            {
                _currentState = PARADA.PERFECT;
                _perfectCalled = true;
                if (onPerfectEnter != null)
                    onPerfectEnter();
            }
            else if (remTime < saveTime + goodTime && remTime > saveTime + perfectTime && !_goodCalled)
            {
                // The early good band runs from saveTime + perfectTime to saveTime + goodTime: 1.2
                // to 1.5 s with goodTime 0.5. It raises onGoodEnter once.
                _currentState = PARADA.GOOD;
                _goodCalled = true;
                if (onGoodEnter != null)
                    onGoodEnter();
            }
            else if (remTime >= saveTime - (goodTime * 0.5f) && remTime < saveTime - perfectTime)
            {
                // The late good band runs from saveTime − goodTime/2 to saveTime − perfectTime:
                // 0.75 to 0.8 s above. It sets GOOD every step but raises onGoodEnter only once,
                // and only if perfect was entered first.
                _currentState = PARADA.GOOD;
                if(_perfectCalled && !_goodAfterPerfect)
                {
                    _goodAfterPerfect = true;
                    if (onGoodEnter != null)
                        onGoodEnter();
                }
            }

           // Tested apart from the bands, so once remaining time drops below saveTime − goodTime/2
           // the state is TOO_LATE and onTooLateEnter fires once. Before any band, the state stays
           // TOO_SOON from OnShootBegin.
           if (remTime < saveTime - (goodTime * 0.5f) && !_lateCalled)
           {
              _currentState = PARADA.TOO_LATE;
              _lateCalled = true;
              if (onTooLateEnter != null)
                  onTooLateEnter();
           }
        }
    }

    public void EvaluateInput(bool _correctTarget = true)
    {
        _saveAfterPerfect = false;
        // Stops the shot so that FixedUpdate no longer changes the state after the input.
        _saveDone = true;
        _shooting = false;
        achievedPoints = 0;

        _lastParada = _currentState;
        if (!_correctTarget)
        {
            // A wrong target shifts the result four places along the PARADA enum, for example
            // value 1 becomes 5. This branch awards no points.
            int nextValue = (int)_lastParada;
            nextValue += 4;
            _lastParada = (PARADA)nextValue;
        }
        else
        {
            // The bonus from the player's current equipment is added to the base before any
            // multiplier.
            int bonificationPoints = GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification().GetPuntosParada();

            if(_lastParada == PARADA.GOOD)
            {
                if (!usePorDos)
                {
                    totalPoints += pointsGood + bonificationPoints;
                    currentPoints += pointsGood + bonificationPoints;
                    achievedPoints = pointsGood + bonificationPoints;
                }
                else
                {
                    totalPoints += (pointsGood + bonificationPoints) * 2;
                    currentPoints += (pointsGood + bonificationPoints) * 2;
                    achievedPoints = (pointsGood + bonificationPoints) * 2;
                }
            }
            else if (_lastParada == PARADA.PERFECT)
            {
                if (!usePorDos)
                {
                    // With base 20 and bonus 5 a perfect gives 25 × 3 / 2 = 37, rounded down; in
                    // por-dos mode it gives 75.
                    totalPoints += (pointsGood + bonificationPoints) * 3 / 2;
                    currentPoints += (pointsGood + bonificationPoints) * 3 / 2;
                    achievedPoints = (pointsGood + bonificationPoints) * 3 / 2;
                }
                else
                {
                    totalPoints += ((pointsGood + bonificationPoints) * 3);
                    currentPoints += ((pointsGood + bonificationPoints) * 3);
                    achievedPoints = (pointsGood + bonificationPoints) * 3;
                }
            }
        }

        // Checked after the points are added, so the save that reaches the maximum raises
        // onCounterReady at once. It never fires in training.
        if (IsCounterAttackReady() && onCounterReady != null)
            onCounterReady();


        if (onParada != null)
            onParada(_lastParada);

        // The bar refresh waits for the keeper's save animation time, so the UI changes after the
        // save plays.
        StartCoroutine(UpdateUIAfter(gkAnimation.GetSaveTime()));
    }

    internal void PlayHightlightBar()
    {
        barraUI.PlayHightlightAnim();
    }

    internal void StopHightlightBar()
    {
        barraUI.StopHightLightAnim();
    }

    public void SetMaxPoints(int maxPoints)
    {
        // Resets both totals. Outside training it shows the bar, hides any TrainingProgress object
        // and queues a bar reset.
        currentPoints = totalPoints = 0;
        this.maxPoints = maxPoints;
        if (!LevelManager.IsTraining())
        {
            if (!barraUI.gameObject.activeInHierarchy)
                barraUI.gameObject.SetActive(true);

            if (GameObject.Find("TrainingProgress") != null)
                GameObject.Find("TrainingProgress").SetActive(false);

            StartCoroutine(ResetBarra());
        }
    }

    internal bool IsCounterAttackReady()
    {
        return currentPoints >= maxPoints && !LevelManager.IsTraining();
    }

    public static void CallEvent(PARADA parada)
    {
        if (onParada != null)
            onParada(parada);
    }

    internal void EmptyBarra()
    {
        StartCoroutine(ResetBarra());
    }

    void UpdateUI()
    {
        // Maps the points onto 16 segments of the level's maximum (SetLevelData sets it, also in
        // the debug level); points above the maximum give more than 16.
        barraUI.SetNumBarritas(currentPoints * 16 / maxPoints);
    }

    public void DebugUpdate(PARADA parada)
    {
        // Adds base points only, with no bonus or multiplier, and leaves totalPoints and
        // achievedPoints unchanged.
        if (parada == PARADA.GOOD)
            currentPoints += pointsGood;
        else if (parada == PARADA.PERFECT)
            currentPoints += pointsGood * 3 / 2;

        StartCoroutine(UpdateUIAfter(0.1f));
    }

    IEnumerator UpdateUIAfter(float saveTime)
    {
        yield return new WaitForSeconds(saveTime);
        // Shows the award from the latest EvaluateInput. Training sends the running points to the
        // training simulation instead of the segmented bar.
        barraUI.SetPoints(achievedPoints);
        if(LevelManager.IsTraining())
            trainingSimulation.SetPoints(currentPoints);
        else UpdateUI();
    }

    public IEnumerator ResetBarra()
    {
        yield return new WaitForSeconds(0.5f);

        // The clear runs after the wait, so points added during that half second are cleared with
        // the rest.
        currentPoints = 0;

        if (!LevelManager.IsTraining())
            barraUI.ActivarBarraCompleta(false);
    }

    public void ActivatePorDos()
    {
        Debug.Log("activando por dos");
        usePorDos = true;
    }

    public void DesactivatePorDos()
    {
        usePorDos = false;
    }

    internal int GetMaxPointsPerSave()
    {
        return (pointsGood + GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification().GetPuntosParada()) * 3 / 2;
    }

    internal int GetMinPointsPerSave()
    {
        return pointsGood + GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification().GetPuntosParada();
    }

    /// <summary>
    /// Simulates every remaining shot scoring the best award, times two with the power-up. Each
    /// time the running total reaches maxPoints it counts one counter and restarts at zero,
    /// dropping any excess. For example, current 90, max 100, 37 per save and 3 shots give 127 (a
    /// counter), then 37 and 74, so the result is 1.
    /// </summary>
    internal int GetMaxCounterAttacksLeft(bool usingPowerUp, int shootsLeft)
    {
        int currentPointsAux = currentPoints;
        int counters = 0;
        while (shootsLeft > 0)
        {
            if (usingPowerUp)
            {
                currentPointsAux += GetMaxPointsPerSave() * 2;
            }
            else
            {
                currentPointsAux += GetMaxPointsPerSave();
            }

            if (currentPointsAux >= maxPoints)
            {
                counters++;
                currentPointsAux = 0;
            }

            shootsLeft--;
        }

        return counters;
    }

    /// <summary>
    /// The same simulation at the minimum award per save. Zero or negative shootsLeft returns 0.
    /// </summary>
    internal int GetMinCounterAttacksLeft(bool usingPowerUp, int shootsLeft)
    {
        int currentPointsAux = currentPoints;
        int counters = 0;
        while (shootsLeft > 0)
        {
            if (usingPowerUp)
            {
                currentPointsAux += GetMinPointsPerSave() * 2;
            }
            else
            {
                currentPointsAux += GetMinPointsPerSave();
            }

            if (currentPointsAux >= maxPoints)
            {
                counters++;
                currentPointsAux = 0;
            }

            shootsLeft--;
        }

        return counters;
    }

    internal bool IsSaveAfterPerfect()
    {
        return _saveAfterPerfect;
    }

    internal bool IsSaveDone()
    {
        return _saveDone;
    }

    internal float GetTimePercentage()
    {
        return timePercentage;
    }

    internal PARADA GetCurrentState()
    {
        return _currentState;
    }

    internal float GetCurrentSaveTimeLerp()
    {
        // Picks the remaining time at which the current state next changes, for example the start
        // of the good band while TOO_SOON. It returns 1 minus the seconds left until then, so the
        // value reaches 1 at that edge and is not clamped after it.
        float wantedSaveTime = 0;
        float remTime = shoot.GetRemainingTime();

        if (_currentState == PARADA.TOO_SOON)
        {
            wantedSaveTime = saveTime + goodTime;
        }
        else if (_currentState == PARADA.GOOD && !_perfectCalled)
        {
            wantedSaveTime = saveTime + perfectTime;
        }
        else if (_currentState == PARADA.PERFECT)
        {
            wantedSaveTime = saveTime - perfectTime;
        }
        else if (_currentState == PARADA.GOOD)
        {
            wantedSaveTime = saveTime - (goodTime * 0.5f);
        }
        else
        {
            wantedSaveTime = 0f;
        }

        return 1 - (remTime - wantedSaveTime);
    }

    internal bool HasPerfectPassed()
    {
        return _perfectCalled;
    }

    public static PARADA GetLastParada()
    {
        return _lastParada;
    }
}
