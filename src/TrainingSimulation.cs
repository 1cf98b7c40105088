/*
 * Runs a training session. SetData prepares the shoots and thresholds, and BeginTraining starts
 * the run. Each end-of-shot event starts a fade. OnSceneFaded then queues the next shoot, ends
 * early with a win once points reach the 3-star threshold, or, when shoots run out, either ends
 * the session in arcade mode or offers three more shoots for diamonds at a rising price.
 * FinishTraining counts stars, records the level and shows the end screen. A click then plays the
 * end animation event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrainingSimulation : MonoBehaviour {
    public LevelManager levelManager;
    public PointsManager pointsManager;
    public LevelUIController levelUI;
    public TrainingPointsBar pointsBar;
    public CinematicManager cinematicManager;

    public GameObject noBills;
    public GameObject AddTiros;

    public TextMeshProUGUI costeBills;
    public TextMeshProUGUI currentBills;

    TrainingData currentTrainingData;
    int currentShoot;
    int currentPoints;
    int _starsAchieved;

    bool _trainingDone;
    bool _cinematicPlaying;
    bool _shopShown;

    /// <summary>
    /// The price is costeAddTiros * offset: 8 diamonds for the first purchase, 16 for the second,
    /// 24 for the third.
    /// </summary>
    const int costeAddTiros = 8;
    /// <summary>
    /// One more than the number of shoot purchases so far; it raises the price and adds 3 shots per
    /// purchase to the displayed counts.
    /// </summary>
    int offset = 1;
    int nTirosToAdd = 3;

    public void SetData(TrainingData data)
    {
        _starsAchieved = 0;
        _cinematicPlaying = false;
        currentTrainingData = data;
        _shopShown = false;
        offset = 1;

        // Generated shoots replace the asset's own shoots array, and in arcade mode the difficulty
        // values overwrite the asset's fields.
        if (currentTrainingData.randomizeShoots)
        {
            if (GameManager.Instance.IsArcadeMode())
            {
                switch (currentTrainingData.difficulty)
                {
                    case DIFFICULTY.EASY:
                        currentTrainingData.slowestShoot = 2f;
                        currentTrainingData.fastestShoot = 1.75f;
                        currentTrainingData.points3Stars = 100;
                        currentTrainingData.points2Stars = 80;
                        currentTrainingData.points1Stars = 60;
                        break;
                    case DIFFICULTY.NORMAL:
                        currentTrainingData.slowestShoot = 1.75f;
                        currentTrainingData.fastestShoot = 1.25f;
                        currentTrainingData.points3Stars = 140;
                        currentTrainingData.points2Stars = 120;
                        currentTrainingData.points1Stars = 100;
                        break;
                    case DIFFICULTY.HARD:
                        currentTrainingData.slowestShoot = 1.25f;
                        currentTrainingData.fastestShoot = 0.9f;
                        currentTrainingData.points3Stars = 180;
                        currentTrainingData.points2Stars = 160;
                        currentTrainingData.points1Stars = 140;
                        break;
                    case DIFFICULTY.GOAL_OF_WAR:
                        currentTrainingData.slowestShoot = 0.9f;
                        currentTrainingData.fastestShoot = 0.75f;
                        currentTrainingData.points3Stars = 270;
                        currentTrainingData.points2Stars = 225;
                        currentTrainingData.points1Stars = 200;
                        break;
                    default:
                        break;
                }
            }
            // With shootsAmount 0 the array is empty, so the first fade goes straight to the
            // end-of-session branch.
            currentTrainingData.shoots = new TrainingShoot[currentTrainingData.shootsAmount];
            for (int i = 0; i < currentTrainingData.shoots.Length; i++)
            {
                currentTrainingData.shoots[i] = new TrainingShoot(
                    currentTrainingData.trainingType,
                    currentTrainingData.variance,
                    currentTrainingData.fastestShoot,
                    currentTrainingData.slowestShoot);
            }
        }

        _trainingDone = false;

        currentPoints = currentShoot = 0;
        
        pointsBar.UpdateStarPoints(currentTrainingData.points1Stars, currentTrainingData.points2Stars, currentTrainingData.points3Stars);
        pointsBar.ResetBar();
    }

    private void Start()
    {
        // Handlers are hooked up only in training levels, so in other levels this component reacts
        // to no shot or currency events.
        if (LevelManager.IsTraining())
        {
            CinematicManager.onSceneFaded += OnSceneFaded;
            ShootManager.eventShootEnd += NextShoot;
            PlayerData.onCurrencyChanged += UpdateBilletesText;
        }
    }

    private void OnDisable()
    {
        if (LevelManager.IsTraining())
        {
            CinematicManager.onSceneFaded -= OnSceneFaded;
            ShootManager.eventShootEnd -= NextShoot;
            PlayerData.onCurrencyChanged -= UpdateBilletesText;
        }
    }

    private void NextShoot()
    {
        // Once the session is finished, shot-end events no longer start fades.
        if (!_trainingDone)
        {
            StartCoroutine(cinematicManager.TrainingFade());
        }
    }

    private void UpdateBilletesText()
    {
        // "{0:n0}" adds group separators and no decimals, e.g. 12345 shows as "12,345" in an
        // English culture.
        currentBills.text = string.Format("{0:n0}", GameManager.Instance.player.GetDiamonds());
    }

    private void OnSceneFaded()
    {
        // currentShoot counts the shoots already sent, so reaching the array length means every
        // shoot has been used.
        if (currentShoot >= currentTrainingData.shoots.Length)
        {
            levelManager.shootManager.HideBall();
            if (currentPoints >= currentTrainingData.points3Stars)
            {
                _cinematicPlaying = true;
                cinematicManager.PlayEndCinematic(END_SCENE.TRAINING_WIN);
                FinishTraining();
            }
            else if (!GameManager.Instance.IsArcadeMode())
            {
                UpdateBilletesText();
                costeBills.text = "-" + (costeAddTiros * offset).ToString();
                AddTiros.SetActive(true);
            }
            else
            {
                _cinematicPlaying = true;
                cinematicManager.PlayEndCinematic((currentPoints >= currentTrainingData.points1Stars) ? END_SCENE.TRAINING_NORMAL : END_SCENE.TRAINING_FAIL);
                FinishTraining();
            }

        }
        else
        {
            // Reaching the 3-star threshold ends the session at once, even with shoots left.
            if (currentPoints < currentTrainingData.points3Stars)
            {
                // The current index is sent first and then advanced, so shoot 0 goes out on the
                // first fade after BeginTraining.
                levelManager.NextTrainingShoot(currentTrainingData.shoots[currentShoot].ToShootInfo());
                currentShoot++;
            }
            else
            {
                _cinematicPlaying = true;
                levelManager.shootManager.HideBall();
                cinematicManager.PlayEndCinematic(END_SCENE.TRAINING_WIN);
                FinishTraining();
            }

        }
        levelUI.UpdateTrainingResult();

    }

    public void OnNoAddClientesButton()
    {
        AddTiros.SetActive(false); 
        _cinematicPlaying = true;
        // Below the 1-star threshold the player sees the fail scene; otherwise the normal ending.
        cinematicManager.PlayEndCinematic((currentPoints < currentTrainingData.points1Stars) ? END_SCENE.TRAINING_FAIL : END_SCENE.TRAINING_NORMAL);
        FinishTraining();
    }

    public void OnSiAddClientesButton()
    {
        // A balance equal to the price is enough: 8 diamonds buy at a price of 8.
        if (GameManager.Instance.player.GetDiamonds() >= (costeAddTiros * offset))
        {
            GameManager.Instance.player.RemoveDiamonds(costeAddTiros * offset);
            AddTiros.SetActive(false);
            levelManager.shootManager.ShowBall();

            AddTirosToLevel(nTirosToAdd);

            // Restarting the fade makes OnSceneFaded send shoots again from the rewound index.
            NextShoot();

            if (_shopShown)
            {
                levelUI.HideMiniShop();
                _shopShown = false;
            }
        }
        else
        {
            // Without enough diamonds, the camera shakes each time, but the mini shop opens only
            // on the first failed attempt.
            levelUI.afterGameShake.ShakeCamera(1f);

            if (!_shopShown)
            {
                _shopShown = true;
                AddTiros.GetComponent<Animation>().Play();
                levelUI.ShowMiniShop();
            }
        }
    }

    public void OnSiGraciasButton()
    {
        // Completes the same purchase at the current price and also hides the noBills panel.
        GameManager.Instance.player.RemoveDiamonds(costeAddTiros * offset);
        AddTiros.SetActive(false);
        noBills.SetActive(false);
        levelManager.shootManager.ShowBall();

        AddTirosToLevel(nTirosToAdd);

        NextShoot();

    }

    public void AddTirosToLevel(int n)
    {
        offset++;
        // Rewinding the index replays the last n slots: with 10 shoots and currentShoot at 10, it
        // becomes 7 and slots 7 to 9 are sent again.
        currentShoot -= n;
        // The loop refreshes exactly the last three entries, matching nTirosToAdd, so replayed
        // shoots are newly generated.
        for(int i = currentTrainingData.shoots.Length - 3; i < currentTrainingData.shoots.Length; i++)
        {
            currentTrainingData.shoots[i] = new TrainingShoot(
                currentTrainingData.trainingType,
                currentTrainingData.variance,
                currentTrainingData.fastestShoot,
                currentTrainingData.slowestShoot);
        }
    }

    public void BeginTraining()
    {
        // Points are not reset here; SetData does that.
        currentShoot = 0;

        NextShoot();
    }

    internal void SetPoints(int pointsToAdd)
    {
        // The value replaces the running total; it is not added to it.
        currentPoints = pointsToAdd;

        levelUI.UpdateTrainingResult();

        pointsBar.UpdateBar(currentPoints);
    }

    void FinishTraining()
    {
        _starsAchieved = 0;

        // Star bands with the arcade NORMAL values 100/120/140: 125 points give 2 stars, 140 or
        // more give 3, and 99 give 0.
        if (currentPoints >= GetPointsToStar(1) && currentPoints < GetPointsToStar(2))
        {
            _starsAchieved = 1;
        }
        else if (currentPoints >= GetPointsToStar(2) && currentPoints < GetPointsToStar(3))
        {
            _starsAchieved = 2;
        }
        else if (currentPoints >= GetPointsToStar(3))
        {
            _starsAchieved = 3;
        }

        SceneLoader.Instance.AddLevelPlayed();

        // Set before the end screen appears, so any later shot-end events start no more fades.
        _trainingDone = true;
        levelUI.CalculateGoldPerformanceRecap();

        levelManager.TrainingFinished(_starsAchieved);

        levelUI.ShowEndLevelScreen();
    }

    internal int GetCurrentPoints()
    {
        return currentPoints;
    }

    internal int GetStarsAchieved()
    {
        return _starsAchieved;
    }

    internal int GetPointsToStar(int star)
    {
        // Any star other than 1 or 2, including 0, returns the 3-star threshold.
        if (star == 1)
        {
            return currentTrainingData.points1Stars;
        }
        else if (star == 2)
        {
            return currentTrainingData.points2Stars;
        }
        else
        {
            return currentTrainingData.points3Stars;
        }
    }

    internal int GetCurrentShoot()
    {
        // Counts as if bought shoots were appended: with 10 shoots and one purchase, the rewind to
        // 7 and the next send show 8 + 3 = 11.
        return currentShoot + (offset - 1 ) * 3;
    }

    internal int GetMaxTries()
    {
        // With 10 shoots and one purchase, the maximum shown is 10 + 3 = 13.
        return currentTrainingData.shoots.Length + (offset - 1) * 3;
    }

    internal float GetBarFill()
    {
       return pointsBar.pointsBar.fillAmount;
    }

    // Handle Cinematic input
    private void Update()
    {
        // Check for any wait for input action
        if (_cinematicPlaying && Input.GetMouseButtonDown(0))
        {
            // Cleared before firing, so one click raises the end animation event only once per
            // cinematic.
            _cinematicPlaying = false;
            MatchSimulation.CallEndAnimationEvent();
        }
    }
}
