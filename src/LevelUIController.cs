/*
 * Drives the in-level HUD and the after-level window. OnEnable subscribes to static gameplay
 * events and OnDisable drops them, so save results, goals and decisive shots become feedback
 * animations and score text. At the end of a level ShowEndLevelScreen hides the HUD and branches
 * to a match or a training result; both share the stars image, the rewards text and the
 * performance recap, whose gold CalculateGoldPerformanceRecap must fill beforehand. Training
 * results animate a points bar in a coroutine, and _animatingEndLevelWindow lets LoadHome skip
 * that animation instead of leaving. A repeat-event panel checks diamonds and opens a mini shop
 * when the player is short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class LevelUIController : MonoBehaviour
{
    public GameObject failAnim;
    public GameObject amazingAnim;
    public GameObject perfectAnim;
    public GameObject goodAnim;
    public GameObject goalLetters;
    public GameObject decisiveShootAnim;
    public GameObject performanceRecap;
    public GameObject failedLevel;

    public GameObject imageLocal;
    public GameObject imageOpponent;
    public GameObject trainingProgress;
    public GameObject powerUpsPanel;
    public GameObject pauseButton;

    public Text scoreText;
    public Text minuteText;
    public Text shootsText;
    public Text endResult;
    public Text rewards;

    public Text goodSavesText;
    public Text perfectSavesText;
    public Text totalExtraText;
    public Text goodSavesQ;
    public Text perfectSavesQ;

    public TextMeshProUGUI feedbackFail;
    public TextMeshProUGUI costeRepetirEvento;
    public TextMeshProUGUI currentBilletes;
    public TextMeshProUGUI failedLevelText;



    [Space]
    [Header("After Level Window")]
    public Image stars;
    public Image rewardImage;
    public Image trainingPointsBar;
    public Image localTeam;
    public Image opponentTeam;
    public Text stars1Points;
    public Text stars2Points;
    public Text stars3Points;

    public Sprite stars1;
    public Sprite stars2;
    public Sprite stars3;

    public GameObject matchResult;
    public GameObject pointsTraining;
    public GameObject endLevelPanel;
    public GameObject pausePanel;
    public TextMeshProUGUI titleText;

    public ParticleSystem guante1;
    public ParticleSystem guante2;
    public ParticleSystem guante3;
    public CameraShake afterGameShake;

    /// <summary>
    /// Filled by CalculateGoldPerformanceRecap; until it runs both stay zero, so
    /// ActivatePerformanceRecap would show and award nothing.
    /// </summary>
    private int goodGoldPerformanceRecap;
    private int perfectGoldPerformanceRecap;

    // Just to know how much the level is animating
    bool _animatingEndLevelWindow;

    [Space]
    [Header("Repeat Last Event")]
    public GameObject repeatEventPanel;

    [Space]
    [Header("Mini Shop")]
    public GameObject miniShop;
    public TextMeshProUGUI billetes_1_price;
    public TextMeshProUGUI billetes_2_price;
    public TextMeshProUGUI billetes_3_price;
    public TextMeshProUGUI billetes_4_price;



    [Space]
    public LevelManager levelManager;

    /// <summary>
    /// Time scale in force when the game was paused, restored on resume so a slow-motion scale
    /// survives the pause.
    /// </summary>
    private float pausedTimeScale;
    /// <summary>
    /// Target fill of the training points bar, read by FillPointsBar, by the skip in LoadHome and
    /// by FillReward's training speed.
    /// </summary>
    private float amountToFill;

    /// <summary>
    /// Set while the mini shop is open from the repeat-event panel, so repeated taps without enough
    /// diamonds don't replay the panel animation or reopen the shop.
    /// </summary>
    bool _shopShown;

    /// <summary>
    /// Raised by OnGoalScored when a goal is not credited to the player's team, in training as well
    /// as in matches.
    /// </summary>
    public static System.Action onEnemyGoal;
    /// <summary>
    /// Every handler added here is removed in OnDisable, so the static events never call a disabled
    /// or destroyed controller.
    /// </summary>
    private void OnEnable()
    {
        ShootManager.onSimulationEnd += ActivateFeedbackOnParada;
        MatchSimulation.onDecisiveShoot += OnDecisiveShoot;
        ShootManager.eventShootBegin += DeactivateFeedback;
        LevelManager.onPreemptiveLost += OnPreemptiveLost;
        CinematicManager.onTeamEventEnded += DeactivateFeedback;
        CinematicManager.onOpponentGoalEnded += DeactivateFeedback;
        PlayerData.onCurrencyChanged += UpdateBilletesText;
        ActivateSlowMo.onGoal += OnGoalScored;
    }

    private void OnDisable()
    {
        ShootManager.onSimulationEnd -= ActivateFeedbackOnParada;
        ShootManager.eventShootBegin -= DeactivateFeedback;
        LevelManager.onPreemptiveLost -= OnPreemptiveLost;
        MatchSimulation.onDecisiveShoot -= OnDecisiveShoot;
        CinematicManager.onTeamEventEnded -= DeactivateFeedback;
        CinematicManager.onOpponentGoalEnded -= DeactivateFeedback;
        PlayerData.onCurrencyChanged -= UpdateBilletesText;
        ActivateSlowMo.onGoal -= OnGoalScored;
    }

    /// <summary>
    /// RepeatLevel calls this again, so it must reset both flags and re-hide what training,
    /// tutorial or level 5 hide after RepeatLevel has shown it.
    /// </summary>
    void Start()
    {
        _animatingEndLevelWindow = false;
        _shopShown = false;
        if (LevelManager.IsTraining())
        {
            minuteText.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(false);
            imageLocal.SetActive(false);
            imageOpponent.SetActive(false);
        }

        if (levelManager.IsTutorial())
        {
            pauseButton.SetActive(false);
        }
        else
        {
            // Outside the tutorial, level 5 also runs without a pause button.
            if (GameManager.Instance.currentLevel == 5) pauseButton.SetActive(false);
        }
    }

    /// <summary>
    /// GOOD shows goodAnim, PERFECT picks one of two celebrations, and every other PARADA value
    /// shows the fail animation with text found under "Feedback." plus the enum name.
    /// </summary>
    private void ActivateFeedbackOnParada()
    {
        PARADA state = PointsManager.GetLastParada();

        if(state==PARADA.GOOD)
        {
            goodAnim.SetActive(true);
        }
        else if (state == PARADA.PERFECT)
        {
            // The integer Random.Range excludes its upper bound, so azar is 0 to 100; 50 of those
            // 101 values pick amazingAnim, a little under half.
            int azar = Random.Range(0, 101);
            if (azar < 50)
            {
                amazingAnim.SetActive(true);
            }
            else
            {
                perfectAnim.SetActive(true);

            }
        }
        else
        {

            feedbackFail.text = Localization.GetString(GameManager.Instance.GameLanguage,"Feedback." + state.ToString());
            failAnim.SetActive(true);
        }
    }

    /// <summary>
    /// Runs when a shot begins and when cinematics end, so each new piece of feedback starts from a
    /// hidden state; the goal letters are cleared too.
    /// </summary>
    private void DeactivateFeedback()
    {
        goodAnim.SetActive(false);
        amazingAnim.SetActive(false);
        perfectAnim.SetActive(false);
        decisiveShootAnim.SetActive(false);
        failAnim.SetActive(false);
        goalLetters.SetActive(false);
    }

    private void DeactivateGlobalUI()
    {
        trainingProgress.SetActive(false);
        minuteText.gameObject.SetActive(false);
        scoreText.gameObject.SetActive(false);
        imageLocal.SetActive(false);
        imageOpponent.SetActive(false);
        pauseButton.SetActive(false);
        miniShop.SetActive(false);
        powerUpsPanel.SetActive(false);
    }

    internal void UpdateMatchResult()
    {
        // Gives, for example, "2 - 1" with the team's goals first.
        scoreText.text = levelManager.matchSimulation.GetTeamGoals().ToString()+" - "+ levelManager.matchSimulation.GetOpponentGoals().ToString();
    }

    internal void UpdateMatchMinute(int minute)
    {
        // A minute of 45 shows as "45'".
        minuteText.text = minute.ToString()+"'";
    }

    public void UserPowerUp(int powerUp)
    {
        levelManager.ActivatePowerUp(powerUp);
    }

    public void CancelPowerUp()
    {
        SlowMotionController.Instance.HidePowerUpAndResetSlowMo();
    }

    internal void UpdateTrainingResult()
    {
        // Shows the current shot over the maximum tries, such as "3/10".
        shootsText.text = levelManager.trainingSimulation.GetCurrentShoot().ToString() + "/" +levelManager.trainingSimulation.GetMaxTries().ToString();
    }

    /// <summary>
    /// Feedback and HUD are hidden before either result window opens, so no in-play animation stays
    /// over it.
    /// </summary>
    internal void ShowEndLevelScreen()
    {
        DeactivateFeedback();
        DeactivateGlobalUI();

        if(LevelManager.IsTraining())
        {
            ShowTrainingResult();
        }
        else
        {
            ShowMatchResult();
        }
    }

    private void ActivatePerformanceRecap()
    {

        goodSavesQ.text = levelManager.matchSimulation.GetGoodSaves().ToString() +"X";
        goodSavesText.text = "+" + goodGoldPerformanceRecap.ToString();
        perfectSavesQ.text = levelManager.matchSimulation.GetPerfectSaves().ToString()+ "X";
        perfectSavesText.text = "+" + perfectGoldPerformanceRecap.ToString();
        // The total adds the three-glove coin amount to the recap gold, while the AddCoins call
        // below adds only the recap gold.
        totalExtraText.text = "+" + (goodGoldPerformanceRecap + perfectGoldPerformanceRecap+ levelManager.GetGuanteCoins(3)).ToString();

        // Coins are added each time this runs.
        GameManager.Instance.player.AddCoins(goodGoldPerformanceRecap+ perfectGoldPerformanceRecap);
        performanceRecap.SetActive(true);

    }

    /// <summary>
    /// Good saves earn 2 plus the tier gold bonus each, and perfect saves earn 3 each plus one and
    /// a half times the bonus, with integer division. With bonus 1, 4 good and 3 perfect: 4*2+4*1 =
    /// 12, and 3*3 + (3*1*3)/2 = 9+4 = 13.
    /// </summary>
    public void CalculateGoldPerformanceRecap()
    {

        int good = levelManager.matchSimulation.GetGoodSaves();
        int perfect = levelManager.matchSimulation.GetPerfectSaves();
        BonificacionesDeTier bonificacionesDeTier = GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification();
        goodGoldPerformanceRecap = good * 2 + good * bonificacionesDeTier.GetBonusOro();
        perfectGoldPerformanceRecap = perfect * 3 + perfect * bonificacionesDeTier.GetBonusOro() * 3 / 2;
    }

    public int GetGoldPerformanceRecap()
    {
        return (goodGoldPerformanceRecap + perfectGoldPerformanceRecap );
    }

    /// <summary>
    /// Both team icons are looked up in the scene's TeamIcons list, the player's by its kit enum
    /// cast to int and the opponent's by index.
    /// </summary>
    private void ShowMatchResult()
    {
        this.matchResult.SetActive(true);
        pointsTraining.SetActive(false);
        localTeam.sprite = FindObjectOfType<TeamIcons>().teamIcons[(int)GameManager.Instance.player.GetEquipacionEquipo()];
        opponentTeam.sprite = FindObjectOfType<TeamIcons>().teamIcons[GameManager.Instance.GetEquipacionOponente()];
        int localScore = levelManager.matchSimulation.GetTeamGoals();
        int opponentScore = levelManager.matchSimulation.GetOpponentGoals();
        endResult.gameObject.SetActive(true);
        endResult.text = localScore.ToString() + " - " + opponentScore.ToString();

        // 0 is a loss, 1 a draw, 2 a one-goal win and 3 a win by two or more; 3-1 gives 3, 2-1
        // gives 2 and 1-2 gives 0. The same number picks the title key "AfterGame.Match" plus the
        // digit.
        int matchResult = 0;
        if (localScore == opponentScore)
        {
            matchResult = 1;
        }
        else if (localScore == opponentScore + 1)
        {
            matchResult = 2;
        }
        else if (localScore>=opponentScore+2)
        {
            matchResult = 3;
        }

        titleText.text = Localization.GetString(GameManager.Instance.GameLanguage, "AfterGame.Match" + matchResult.ToString());

        // A draw counts as a success and earns one star, the same as the other results above zero.
        if (matchResult >0)
        {
            if (matchResult == 1)
            {
                stars.sprite = stars1;
            }
            else if (matchResult == 2)
            {
                stars.sprite = stars2;
            }
            else if (matchResult == 3)
            {
                stars.sprite = stars3;
            }
            stars.gameObject.SetActive(true);

            rewardImage.sprite = stars.sprite;
            //We set the image to white color (on the cinematic is black)
            rewardImage.color = Color.white;
            rewardImage.gameObject.SetActive(true);


            ActivatePerformanceRecap();
            // The rewards line shows the three-glove coin amount whatever the star count.
            rewards.text =  "+" + levelManager.GetGuanteCoins(3).ToString();
            endLevelPanel.SetActive(true);
        }
        else
        {
            failedLevelText.text = Localization.GetString(GameManager.Instance.GameLanguage, "AfterGame.Match" + matchResult.ToString());
            failedLevel.SetActive(true);
        }
    }
    
    /// <summary>
    /// Product indices 0 to 3 map to the four price labels; each price is the localized string from
    /// the IAP object.
    /// </summary>
    internal void ShowMiniShop()
    {
        billetes_1_price.text = GameManager.Instance.iap.GetLocalizedProductPrice(0);
        billetes_2_price.text = GameManager.Instance.iap.GetLocalizedProductPrice(1);
        billetes_3_price.text = GameManager.Instance.iap.GetLocalizedProductPrice(2);
        billetes_4_price.text = GameManager.Instance.iap.GetLocalizedProductPrice(3);
        miniShop.SetActive(true);        
    }

    /// <summary>
    /// Clearing the flag lets the next shortfall in AcceptRepeatEvent open the shop and play the
    /// panel animation again.
    /// </summary>
    internal void HideMiniShop()
    {
        _shopShown = false;
        miniShop.SetActive(false);
    }

    /// <summary>
    /// Rewards start at "+0" because DrawGuante replaces the text as FillPointsBar passes each
    /// threshold.
    /// </summary>
    private void ShowTrainingResult()
    {
        rewards.text = "+" + 0;
        matchResult.SetActive(false);
        pointsTraining.SetActive(true);

        trainingProgress.SetActive(false);
        int localScore = levelManager.trainingSimulation.GetCurrentPoints();
        stars1Points.text = levelManager.trainingSimulation.GetPointsToStar(1).ToString();
        stars2Points.text = levelManager.trainingSimulation.GetPointsToStar(2).ToString();
        stars3Points.text = levelManager.trainingSimulation.GetPointsToStar(3).ToString();
        endResult.gameObject.SetActive(false);
        // The star count picks the win or loss panel at once, while the bar is still filling.
        int stars = levelManager.trainingSimulation.GetStarsAchieved();

        amountToFill = levelManager.trainingSimulation.GetBarFill();
        StartCoroutine(FillPointsBar());

        if (stars > 0)
        {
            titleText.text = Localization.GetString(GameManager.Instance.GameLanguage, "AfterGame.WinTraining");
            ActivatePerformanceRecap();
            endLevelPanel.SetActive(true);
        }
        else
        {
            failedLevelText.text = Localization.GetString(GameManager.Instance.GameLanguage, "AfterGame.LoseTraining");
            failedLevel.SetActive(true);
        }
    }

    /// <summary>
    /// A value outside 1 to 3, such as 0 from LoadHome's skip, keeps the current sprite but still
    /// sets the rewards text and plays the sound for that value.
    /// </summary>
    void DrawGuante(int guante)
    {
        if (guante == 1)
        {
            stars.sprite = stars1;
        }
        else if (guante == 2)
        {
            stars.sprite = stars2;
        }
        else if (guante == 3)
        {
            stars.sprite = stars3;
        }

        rewards.text = "+" + levelManager.GetGuanteCoins(guante);


        //We set the image to white color (on the cinematic is black)
        rewardImage.color = Color.white;

        rewardImage.sprite = stars.sprite;
        stars.gameObject.SetActive(true);
        rewardImage.gameObject.SetActive(true);


        levelManager.PlayGuanteSound(guante);
    }

    /// <summary>
    /// Turning the object off before on restarts its animation even when it is still showing from
    /// an earlier decisive shot.
    /// </summary>
    private void OnDecisiveShoot()
    {
        decisiveShootAnim.SetActive(false);
        decisiveShootAnim.SetActive(true);
        levelManager.PlayDecisiveShootSound();
    }

    /// <summary>
    /// Shows the cost as a negative amount next to the current diamond balance before opening the
    /// panel.
    /// </summary>
    private void OnPreemptiveLost()
    {
        costeRepetirEvento.text = "-" + levelManager.GetRepeatEventCost().ToString();
        UpdateBilletesText();
        repeatEventPanel.SetActive(true);
    }
    public void UpdateBilletesText()
    {
        // The "n0" format groups thousands and drops decimals, such as 12345 to "12,345" under an
        // English culture.
        currentBilletes.text = string.Format("{0:n0}", GameManager.Instance.player.GetDiamonds());
    }

    /// <summary>
    /// lerp grows by half the frame time, so the bar takes about two seconds to reach amountToFill
    /// whatever its value. Passing 0.33 and 0.66 draws gloves 1 and 2 with rising camera shakes;
    /// with a target of 0.7 that happens near lerp 0.47 and 0.94, and with 0.5 only glove 1
    /// appears. The else-if draws at most one glove per frame.
    /// </summary>
    IEnumerator FillPointsBar()
    {
        _animatingEndLevelWindow = true;
        float lerp = 0;
        int currentGuantes = 0;
        bool guante2Called=false;
        bool guante1Called=false;

        // Waits one frame before the first step.
        yield return null;
        do
        {
            lerp += Time.deltaTime*0.5f;
            trainingPointsBar.fillAmount = Mathf.Lerp(0, amountToFill, lerp);
            //show guante1
            if (trainingPointsBar.fillAmount >= 0.33f && !guante1Called)
            {
                afterGameShake.shakeAmount = 3f;
                afterGameShake.ShakeCamera(0.2f);
                guante1.Play();
                guante1Called = true;
                currentGuantes++;
                DrawGuante(currentGuantes);

            }
            //show guante2
            else if (trainingPointsBar.fillAmount >= 0.66f && !guante2Called)
            {
                afterGameShake.shakeAmount = 4f;
                afterGameShake.ShakeCamera(0.4f);
                guante2.Play();
                guante2Called = true;
                currentGuantes++;
                DrawGuante(currentGuantes);


            }
            yield return null;
        } while (lerp < 1);
        trainingPointsBar.fillAmount = amountToFill;
        // The flag is cleared before the third glove, so a LoadHome tap after this point leaves
        // the scene instead of skipping.
        _animatingEndLevelWindow = false;
        //show guante3
        if(amountToFill>=1)
        {
            afterGameShake.shakeAmount = 7f;
            afterGameShake.ShakeCamera(0.8f);
            guante3.Play();
            DrawGuante(3);
        }
        
    }

    IEnumerator FillReward(int cantidad)
    {
        yield return null;
        float lerp = 0;
        do
        {
            // Mathf.Lerp clamps lerp and the cast truncates, so a reward of 10 at lerp 0.55 shows
            // "+5".
            int valueToShow = (int)Mathf.Lerp(0, cantidad*1f, lerp);
            rewards.text = "+" + valueToShow.ToString();
            Debug.Log(valueToShow);

            if (LevelManager.IsTraining())
            {
                lerp += Time.deltaTime * (0.5f * amountToFill);
            }
            else
            {
                lerp += Time.deltaTime;
            }

        } while (lerp < 1);
        rewards.text = "+" + cantidad.ToString();

    }

    private void OnGoalScored()
    {
        // A goal counts for the team after a team event or when a counter attack is ready; every
        // other goal goes to the opponent.
        bool teamGoal = levelManager.matchSimulation.GetLastEventMode() == SCENE_MODE.TEAM_EVENT || levelManager.pointsManager.IsCounterAttackReady();

        goalLetters.SetActive(false);
        // Off then on restarts the goal-letter animation for back-to-back goals.
        goalLetters.SetActive(true);

        // The shown score adds this goal to the counts the simulation holds, one on the scoring
        // side.
        int team = (teamGoal) ?  levelManager.matchSimulation.GetTeamGoals() + 1 :  levelManager.matchSimulation.GetTeamGoals();
        int opponent = (teamGoal) ?  levelManager.matchSimulation.GetOpponentGoals() :  levelManager.matchSimulation.GetOpponentGoals() + 1;
        
        if (!teamGoal)
        {
            if (onEnemyGoal != null) onEnemyGoal();
            if (!LevelManager.IsTraining())
            {
                levelManager.PlayOpponentGoal();
            }
        }
        else
        {            
            levelManager.PlayTeamGoal();
        }

        scoreText.text = team + " - " + opponent;
    }

    /// <summary>
    /// With enough diamonds the panel closes, the event repeats and any open shop closes. Without
    /// them the camera shakes and, only on the first such tap, the panel animates and the mini shop
    /// opens.
    /// </summary>
    public void AcceptRepeatEvent()
    {
        //Has enough diamonds to repeat the event
        if (GameManager.Instance.player.GetDiamonds()>=levelManager.GetRepeatEventCost())
        {
            repeatEventPanel.SetActive(false);
            levelManager.RepeatEvent(true);
            if(_shopShown)
            {
                miniShop.SetActive(false);
                _shopShown = false;
            }
        }
        //Doesnt have anymore
        else
        {
            afterGameShake.ShakeCamera(1);
            if (!_shopShown)
            {
                _shopShown = true;
                repeatEventPanel.GetComponent<Animation>().Play();
                ShowMiniShop();
            }
        }
    }
    
    /// <summary>
    /// Also closes the shop and clears its flag before telling the level manager not to repeat.
    /// </summary>
    public void CancelRepeatEvent()
    {
        repeatEventPanel.SetActive(false);
        HideMiniShop();
        levelManager.RepeatEvent(false);
    }

    /// <summary>
    /// Time scale goes back to 1 because a pause or slow motion may have left it changed.
    /// </summary>
    public void RepeatLevel()
    {
        Time.timeScale = 1;
        levelManager.shootManager.ShowBall();
        // What DeactivateGlobalUI hid comes back; Start and SetLevelData hide again what this level hides.
        trainingProgress.SetActive(true);
        minuteText.gameObject.SetActive(true);
        scoreText.gameObject.SetActive(true);
        imageLocal.SetActive(true);
        imageOpponent.SetActive(true);
        pauseButton.SetActive(true);
        Start();
        levelManager.RepeatLevel();
        endLevelPanel.SetActive(false);
    }

    /// <summary>
    /// Stops the simulation and loads the active scene again by name.
    /// </summary>
    public void ReloadLevel()
    {
        Time.timeScale = 1;
        levelManager.StopSimulation();
        SceneLoader.Instance.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Doubles as a skip. While the bar animates, the first tap stops this component's coroutines,
    /// snaps the bar to its target and draws the stars achieved; a later tap resets time and
    /// power-ups and leaves.
    /// </summary>
    public void LoadHome()
    {
        if (!_animatingEndLevelWindow)
        {
            Time.timeScale = 1;
            GameManager.Instance.DisableAllPowerUps();
            if (!GameManager.Instance.IsArcadeMode())
            {
                SceneLoader.Instance.LoadScene("Home");
            }
            else
            {
                // Arcade mode returns to a different scene from Home.
                SceneLoader.Instance.LoadScene("Intenneh");
            }
        }
        else
        {
            StopAllCoroutines();
            trainingPointsBar.fillAmount = amountToFill;
            DrawGuante(levelManager.trainingSimulation.GetStarsAchieved());
            _animatingEndLevelWindow = false;
            
        }
    }

    /// <summary>
    /// Pause state follows the panel's visibility. Pausing stores the current scale, such as a
    /// slow-motion 0.3, and sets 0; resuming restores that value.
    /// </summary>
    public void PauseGame()
    {
        if(pausePanel.activeInHierarchy)
        {
            SlowMotionController.Instance.SetPause(false);

            Time.timeScale = pausedTimeScale;
            pausePanel.SetActive(false);
        }
        else
        {
            SlowMotionController.Instance.SetPause(true);

            pausedTimeScale = Time.timeScale;
            Time.timeScale = 0;
            pausePanel.SetActive(true);
        }
    }

    /// <summary>
    /// Forwards the button's product index to the IAP object, the same indices ShowMiniShop prices.
    /// </summary>
    public void TryBuyProduct(int productIndex)
    {
        GameManager.Instance.iap.BuyProductIndex(productIndex);
    }
}
