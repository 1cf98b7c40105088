/*
 * Runs one level as a MonoBehaviour, either as a match driven by matchSimulation or as a training
 * session driven by trainingSimulation, chosen from the level info that Awake reads from
 * GameManager. Start then builds the shot curve, and each shot follows the same path: currentShoot
 * is set, ReadyShoot feeds it to the goalkeeper and shootManager, MatchShoot or TrainingShoot
 * stages it, and player input is scored once per shot through pointsManager. OnShootEnd moves a
 * match on to the next opponent event, a counter animatic or a paid repeat. When the level ends,
 * OnMatchFinished or TrainingFinished turns the result into stars, coins, bags, progress flags and
 * an analytics event. The level info, the shot index, the power-up flags and the spawned cutscene
 * are shared state across these calls, so Awake must run before Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public int currentLevel;
    /// <summary>
    /// Gates tutorial activation, the automatic start of the match simulation and the chaining of
    /// shots in OnShootEnd; Tirar plays a shot only when this is false.
    /// </summary>
    public bool simulate;


    #region SCENE_REFERENCES

    #region DEBUG

    /// <summary>
    /// Debug controls; SetTiroDebug and ResetTiro read the slider and dropdowns and write the
    /// chosen shot's fields back into them.
    /// </summary>
    [Header("Debug")]
    public GameObject CanvasDebug;
    public Slider DebugSlider;
    public Dropdown DropdownTipo;
    public Dropdown DropdownEfecto;
    public Dropdown DropdownPosicion;
    public Text TextTarget;

    #endregion

    [Space]
    [Header("Scene References")]
    public LineRenderer lineRenderer;
    public Transform initPoint;
    public Transform endPoint;
    public Transform reference;
    /// <summary>
    /// Indexed as targetType + (target - 1) * 3, so each goal target owns three consecutive slots;
    /// for example target 2 with type 1 uses index 4.
    /// </summary>
    public Transform[] targets;
    /// <summary>
    /// Indexed by the INIT_POSITION value of the current shot.
    /// </summary>
    public Transform[] initPositions;

    [Space]
    [Header("Managers")]
    public ShootManager shootManager;
    public GKAnimationManager gkAnimation;
    public PointsManager pointsManager;
    #endregion
    public MatchSimulation matchSimulation;
    public TrainingSimulation trainingSimulation;
    public TrainingShooter trainingShooter;
    public SFX inGameSFX;

    /// <summary>
    /// The shot that ReadyShoot, the cutscenes, input evaluation and the power-ups all read.
    /// PrepareNextShoot, NextTrainingShoot, the debug setters or the random generator must set it
    /// before any of those run.
    /// </summary>
    ShootInfo currentShoot;

    /// <summary>
    /// Built only in match mode, one entry per opponent event. nextShoot indexes it and advances in
    /// OnShootEnd.
    /// </summary>
    List<SerializableShootInfo> shoots;
    int nextShoot;
    LevelInfo currentLevelInfo = null;

    [Space]
    [Header("Animaticas")]
    public GameObject headerAnim;
    public GameObject penaltiAnim;
    public GameObject farAnim;
    public GameObject rightFoulAnim;
    public GameObject leftFoulAnim;
    public GameObject interiorAnim;
    public GameObject interiorMirrorAnim;
    public GameObject voleaAnim;
    public GameObject chilenaAnim;
    public GameObject cañoAnim;
    public GameObject bicicletaAnim;
    public GameObject taconAnim;
    public GameObject faltaMessiAnim;
    public GameObject penaltiSudorAnim;
    public GameObject entrenadorPorteroAnim;

    /// <summary>
    /// The cutscene object spawned by MatchShoot; OnShootEnd destroys it and clears the reference.
    /// </summary>
    GameObject currentInstance;

    /// <summary>
    /// While true, ShootAtRandom keeps restarting itself.
    /// </summary>
    public bool automaticShooting;

    public Camera mainCamera;

    /// <summary>
    /// In a match, ReadyShoot clears these power-up flags before every shot, so a power-up
    /// activated during the cutscene delay applies to that one shot only. In training they keep the
    /// values taken from GameManager in Start for the whole session.
    /// </summary>
    public bool useQuesito;
    public Premonition prem;
    public bool usePrem;
    public bool useEscarcha;

    /// <summary>
    /// Makes sure only the first input after ReadyShoot is scored for a shot.
    /// </summary>
    bool currentShootEvaluated;

    /// <summary>
    /// Coin amounts shown for the three reward slots; they are filled only when a result beats the
    /// stored star record and are read through GetGuanteCoins.
    /// </summary>
    int coinsGuante1, coinsGuante2, coinsGuante3;


                /// <summary>
                /// Diamond price of replaying the last event. It starts at 8 in SetLevelData and
                /// doubles after each accepted repeat, giving 8, 16, 32 and so on, until the level
                /// is set up again.
                /// </summary>
                int _repeatEventCost;

    #region DELEGATES
    /// <summary>
    /// Raised when a match event should be replayed; if nothing is subscribed, OnShootEnd ends the
    /// simulation instead.
    /// </summary>
    public static Action onPreemptiveLost;
    public static Action onNextShoot;
    /// <summary>
    /// Receives the star count (0 to 3) when a match or training session finishes.
    /// </summary>
    public static Action<int> onCalculateStars;
    #endregion

    /// <summary>
    /// Static so that the static IsTraining can report it; it is set on every Awake.
    /// </summary>
    static bool isTraining;
    bool _isTutorial;

    bool _userPassedLevel;

    /// <summary>
    /// Loads the level info here so that it is ready before Start calls SetLevelData, which reads
    /// it.
    /// </summary>
    private void Awake()
    {
        currentLevelInfo = GameManager.Instance.GetCurrentLevelInfo();
        isTraining = currentLevelInfo.isTraining;
    }


    // Use this for initialization
    void Start()
    {
        // Level data goes first because its match or training branch configures the managers that
        // the rest of Start and the shots rely on.
        SetLevelData();

        // The shot curve is a Bezier curve drawn through the line renderer in 20 steps, and both
        // its start and its reference point are initPoint. ReadyShoot and MatchShoot later move
        // its ends through shootManager.UpdateCurve.
        BezierCurve curve = new BezierCurve();

        ShotCurve shotCurve = new ShotCurve(curve);
        shotCurve.SetRenderer(lineRenderer);
        shotCurve.SetInitPoint(initPoint);
        shotCurve.SetReference(initPoint);
        shotCurve.SetEndPoint(endPoint);
        shotCurve.SetSteps(20);

        shootManager.SetShot(shotCurve);

        if (automaticShooting)
        {
            StartCoroutine(ShootAtRandom());
        }

        if (simulate)
        {
            StartMatchSimulation();
        }

        // Training takes the power-up choices stored in GameManager; because ReadyShoot clears the
        // flags only in matches, they stay on for every training shot.
        if (isTraining)
        {
            usePrem = GameManager.Instance.GetUsePrem();
            useQuesito = GameManager.Instance.GetUseQuesito();

            if (GameManager.Instance.GetUsePorDos())
            {
                pointsManager.ActivatePorDos();
            }

            useEscarcha = GameManager.Instance.GetUseEscarcha();

        }

        // Clears the "passed" flag so that a previous level's result is not carried into this one.
        GameManager.Instance.SetUserPassedLevel(false);

        // A try is counted only when this level is the first locked one. The try count is reported
        // when the level is first cleared and then reset.
        if (GameManager.Instance.currentLevel == GameManager.Instance.player.GetFirstLockedLevel())
        {
            GameManager.Instance.player.AddTry();
        }

    }

    /// <summary>
    /// Also called by RepeatLevel, so it must bring every per-run value (repeat cost, shot index,
    /// reward coins, passed flag) back to its start state.
    /// </summary>
    void SetLevelData()
    {
        _repeatEventCost = 8;
        shootManager.StopBall(true);
        nextShoot = 0;
        gkAnimation.automaticJump = false;
        _isTutorial = currentLevelInfo.isTutorial;
        _userPassedLevel = false;
        coinsGuante1 = coinsGuante2 = coinsGuante3 = 0;
        // The tutorial runs only for tutorial levels played with simulate on.
        if (currentLevelInfo.isTutorial && simulate)
        {
            TutorialManager.Instance.SetTutorial(currentLevelInfo.tutorialData);
            TutorialManager.Instance.Activate();
        }
        if (!isTraining)
        {

            matchSimulation.SetEntryScene(ENTRY_SCENE.MATCH);

            // Turns each opponent event into a serializable shot with its time and type, in event
            // order, for PrepareNextShoot to read.
            shoots = new List<SerializableShootInfo>();
            for (int i = 0; i < currentLevelInfo.opponentEvents.Length; i++)
            {
                shoots.Add(new SerializableShootInfo() { shootTime = currentLevelInfo.opponentEvents[i].shootTime, type = currentLevelInfo.opponentEvents[i].shootType });
            }

            matchSimulation.SetMatchEvents(currentLevelInfo.teamEvents, currentLevelInfo.opponentEvents, currentLevelInfo.matchEvents);
            pointsManager.SetMaxPoints(currentLevelInfo.maxPoints);
            // OnMatchFinished unsubscribes itself, so each subscription made here serves one
            // match; RepeatLevel subscribes again by calling this method.
            matchSimulation.onMatchFinished += OnMatchFinished;

        }
        else
        {
            // Removing before adding leaves a single subscription even when this method runs more
            // than once. OnDisable removes it only in training, which matches the mode in which it
            // is added.
            ShootManager.eventShootBegin -= PlayShootSound;
            ShootManager.eventShootBegin += PlayShootSound;
            _repeatEventCost = 8;
            matchSimulation.SetEntryScene(ENTRY_SCENE.TRAINING);
            matchSimulation.SetEndScene(currentLevelInfo.endScene);
            pointsManager.SetMaxPoints(currentLevelInfo.trainingData.points3Stars);
            trainingSimulation.SetData(currentLevelInfo.trainingData);
        }
    }

    #region PUBLIC_CALLS

    public void StartMatchSimulation()
    {
        matchSimulation.StartSimulation();
    }

    #region SUBSCRIPTIONS
    /// <summary>
    /// Input, shot-end and save-result handlers are attached only while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        InputManager.onInputReceived += EvaluateInput;
        ShootManager.eventShootEnd += OnShootEnd;
        ShootManager.onSimulationEnd += PlayParadaSound;
    }

    void OnDisable()
    {
        InputManager.onInputReceived -= EvaluateInput;
        ShootManager.eventShootEnd -= OnShootEnd;
        if (isTraining)
            ShootManager.eventShootBegin -= PlayShootSound;

        ShootManager.onSimulationEnd -= PlayParadaSound;
    }
    #endregion

    /// <summary>
    /// Decides how a simulated match goes on after a shot. A ready counter-attack plays its
    /// animatic; otherwise the simulation either continues or, when the last event should be
    /// replayed, offers a repeat. Any cutscene is destroyed in every mode.
    /// </summary>
    void OnShootEnd()
    {
        if (simulate && !IsTraining())
        {
            if (!pointsManager.IsCounterAttackReady())
            {
                if (!matchSimulation.ShouldLastEventBeReplayed())
                {
                    // Moves to the next opponent event before continuing, so the next
                    // PrepareNextShoot reads the following entry.
                    nextShoot++;
                    matchSimulation.ContinueSimulation();
                }
                else
                {
                    if (onPreemptiveLost != null)
                    {
                        onPreemptiveLost();
                    }
                    else
                    {
                        matchSimulation.ForceEndSimulation();
                    }
                }
            }
            else
            {
                // The counter-attack branch also counts this shot as done.
                nextShoot++;
                matchSimulation.PlayCounterAnimatic();
            }
        }
        if (currentInstance != null)
        {
            Destroy(currentInstance);
            currentInstance = null;
        }
    }

    /// <summary>
    /// Called with the player's answer to the repeat offer. Accepting charges the current cost in
    /// diamonds, doubles the next cost and replays; declining ends the match.
    /// </summary>
    internal void RepeatEvent(bool accepted)
    {
        if (accepted)
        {
            GameManager.Instance.player.RemoveDiamonds(_repeatEventCost);
            _repeatEventCost *= 2;
            matchSimulation.ReplayLastEvent();
        }
        else
        {
            matchSimulation.ForceEndSimulation();
        }
    }

    internal int GetRepeatEventCost()
    {
        return _repeatEventCost;
    }

    /// <summary>
    /// Turns the final score into stars: a draw gives 1, a one-goal win 2, a win by two or more 3,
    /// and a loss 0. For example 3–1 gives 3, 2–2 gives 1 and 1–2 gives 0. Stars, coins and bags
    /// are awarded only when the result beats the stored record.
    /// </summary>
    void OnMatchFinished(int teamGoals, int opponentGoals)
    {
        matchSimulation.onMatchFinished -= OnMatchFinished;

        int consecStars = GameManager.Instance.player.GetStarsInLevel(currentLevelInfo.world, currentLevelInfo.level);
        int totalStars = 0;

        if (teamGoals == opponentGoals)
        {
            totalStars = 1;
        }
        else if (teamGoals == opponentGoals + 1)
        {
            totalStars = 2;
        }
        else if (teamGoals >= opponentGoals + 2)
        {
            totalStars = 3;
        }

        _userPassedLevel = totalStars > 0;

        if (totalStars >= 1)
        {
            PlayVictorySound();
        }

        if (onCalculateStars != null)
        {
            onCalculateStars(totalStars);
        }

        if (totalStars > consecStars)
        {
            // The three reward amounts are computed before SetLevelStar stores the new record,
            // because GetRewards compares against the stored record and would return 0 afterwards.
            // With a record of 1 and a new result of 3, the first slot is 0, the second is reward
            // 1 and the third is rewards 1 and 2; only the third is paid to the player.
            coinsGuante1 = GetRewards(1);
            coinsGuante2 = GetRewards(2);
            coinsGuante3 = GetRewards(totalStars);
            GameManager.Instance.player.AddCoins(coinsGuante3);
            GameManager.Instance.player.SetLevelStar(currentLevelInfo.world, currentLevelInfo.level, totalStars);


            // First clear of the level. On level 5 of every fourth world (world % 4 == 3) the
            // worlds screen is flagged, and the analytics event logs the tries, the stars and the
            // sum of all three star rewards plus the performance gold, after which tries are
            // reset.
            if (consecStars == 0)
            {

                if (currentLevelInfo.world % 4 == 3 && currentLevelInfo.level == 5)
                {
                    Debug.Log("To the new world");
                    GameManager.Instance.SetShowWorldsScreen(true);
                }
                GameManager.Instance.SetUserPassedLevel(true);
                
                int levelGoldReward = 0;
                for (int i = 0; i < 3; i++)
                {
                    levelGoldReward += currentLevelInfo.GetGoldReward(i);
                }
                
                FirebaseManager.Instance.LogCompleteLevelEvent(GameManager.Instance.currentLevel,(int)(GameManager.Instance.player.GetTries()),totalStars,levelGoldReward + matchSimulation.levelUI.GetGoldPerformanceRecap());

                GameManager.Instance.player.ResetTry();
            }
            else
            {
                // On an improvement over an earlier clear, only the number of new stars is passed
                // on.
                GameManager.Instance.SetStarsAchieved(totalStars - consecStars);
            }

            if (totalStars == 3 && currentLevelInfo.hasBag)
            {
                GameManager.Instance.SetUserGotBag(true);

                // Bag tier comes from the season of four worlds, as in training: worlds 0 to 3
                // (levels 1 to 20) give bag 0, worlds 4 to 7 give bag 1, and later worlds bag 2.
                if (currentLevelInfo.world < 4)
                {
                    GameManager.Instance.player.GetInventory().AddBag(0);
                }
                else if (currentLevelInfo.world < 8)
                {
                    GameManager.Instance.player.GetInventory().AddBag(1);
                }
                else
                {
                    GameManager.Instance.player.GetInventory().AddBag(2);
                }

                // Same condition as the worlds-screen check above; when a bag is given on that
                // level, the worlds-screen flag is cleared again.
                if ((currentLevelInfo.world + 1) % 4 == 0 && currentLevelInfo.level == 5)
                {
                    GameManager.Instance.SetShowWorldsScreen(false);
                }

            }
        }
    }

    internal void StopSimulation()
    {
        shootManager.StopBall(true);
    }

    /// <summary>
    /// Training counterpart of OnMatchFinished; the caller supplies the star count. The star
    /// difference is stored even when it is zero or negative, and the rewards, bag and first-clear
    /// handling run only when the stars beat the record.
    /// </summary>
    public void TrainingFinished(int starsAchieved)
    {
        int currentStars = GameManager.Instance.player.GetStarsInLevel(currentLevelInfo.world, currentLevelInfo.level);

        _userPassedLevel = starsAchieved > 0;

        GameManager.Instance.SetStarsAchieved(starsAchieved - currentStars);

        if (onCalculateStars != null)
        {
            onCalculateStars(starsAchieved);
        }
        if (starsAchieved > currentStars)
        {
            coinsGuante1 = GetRewards(1);
            coinsGuante2 = GetRewards(2);
            coinsGuante3 = GetRewards(starsAchieved);
            GameManager.Instance.player.AddCoins(coinsGuante3);
            GameManager.Instance.player.SetLevelStar(currentLevelInfo.world, currentLevelInfo.level, starsAchieved);

            // Here the victory sound plays only for more than one star and only on an improvement.
            if (starsAchieved > 1)
            {
                PlayVictorySound();
            }

            if (starsAchieved == 3 && currentLevelInfo.hasBag)
            {
                GameManager.Instance.SetUserGotBag(true);
                if (currentLevelInfo.world < 4)
                {
                    GameManager.Instance.player.GetInventory().AddBag(0);
                }
                else if (currentLevelInfo.world < 8)
                {
                    GameManager.Instance.player.GetInventory().AddBag(1);
                }
                else
                {
                    GameManager.Instance.player.GetInventory().AddBag(2);
                }
            }
            else
            {
                // Unlike the match path, training explicitly clears the bag flag when no bag is
                // earned.
                GameManager.Instance.SetUserGotBag(false);
            }

            if (currentStars == 0)
            {
                GameManager.Instance.SetUserPassedLevel(true);

                int levelGoldReward = 0;
                for (int i = 0; i < 3; i++)
                {
                    levelGoldReward += currentLevelInfo.GetGoldReward(i);
                }

                FirebaseManager.Instance.LogCompleteLevelEvent(GameManager.Instance.currentLevel, (int)(GameManager.Instance.player.GetTries()), starsAchieved, levelGoldReward + trainingSimulation.levelUI.GetGoldPerformanceRecap());

                GameManager.Instance.player.ResetTry();
            }


        }


    }

    #endregion

    internal void PlayDecisiveShootSound()
    {
        inGameSFX.PlayOnLoop((int)SNDS.DRUM);
    }

    /// <summary>
    /// A perfect save asks pointsManager for the maximum number of counter-attacks left, any other
    /// save for the minimum.
    /// </summary>
    internal int GetSavesPerCounter(bool isPerfectSave, int shootsLeft)
    {
        if (isPerfectSave)
        {
            return pointsManager.GetMaxCounterAttacksLeft(false, shootsLeft);
        }
        return pointsManager.GetMinCounterAttacksLeft(false, shootsLeft);
    }

    /// <summary>
    /// Sums GetGoldReward(i) for every star index from the stored record up to totalStars - 1,
    /// treating a record of -1 as 0. With a record of 1 and totalStars 3, it adds rewards 1 and 2;
    /// with totalStars not above the record, it returns 0.
    /// </summary>
    internal int GetRewards(int totalStars)
    {
        int coinsWon = 0;
        int levelStars = GameManager.Instance.player.GetStarsInLevel(currentLevelInfo.world, currentLevelInfo.level);
        if (levelStars == -1)
        {
            levelStars = 0;
        }

        if (totalStars > levelStars)
        {
            for (int i = levelStars; i < totalStars; i++)
			{ 
                Debug.Log("Añadiendo recompensa: " + currentLevelInfo.GetGoldReward(i));
				coinsWon += currentLevelInfo.GetGoldReward(i);
			}
        }

        return coinsWon;
    }

    /// <summary>
    /// Indexes GetGoldReward with star itself and returns 0 when star is not above the stored
    /// record.
    /// </summary>
    internal int GetStarReward(int star)
    {
        int levelStars = GameManager.Instance.player.GetStarsInLevel(currentLevelInfo.world, currentLevelInfo.level);

        if (star > levelStars)
        {
            return currentLevelInfo.GetGoldReward(star);
        }
        else
        {
            return 0;
        }

    }

    /// <summary>
    /// 1 and 2 select the first two slots; any other value returns the third.
    /// </summary>
    public int GetGuanteCoins(int guante)
    {
        if (guante == 1)
            return coinsGuante1;
        else if (guante == 2)
            return coinsGuante2;
        else
            return coinsGuante3;
    }

    /// <summary>
    /// Pushes currentShoot into the goalkeeper, the shot attributes and the curve endpoints, then
    /// resets per-shot state. In the random case the time is 1.5 to 3.0, the init position 0–7, the
    /// target 1–9, the effect 0–5 and the type 0–4 (the integer Range excludes its upper bound),
    /// and the target type is forced to FAR.
    /// </summary>
    void ReadyShoot(bool generateRandom = false)
    {
        if (generateRandom)
        {
            currentShoot = new ShootInfo(UnityEngine.Random.Range(1.5f, 3.0f), (INIT_POSITION)UnityEngine.Random.Range(0, 8), (GOAL_TARGET)UnityEngine.Random.Range(1, 10), (EFFECT_TYPE)UnityEngine.Random.Range(0, 6), (SHOOT_TYPE)(UnityEngine.Random.Range(0, 5)));
            currentShoot.SetTargetType(TARGET_TYPE.FAR);
            Debug.Log(currentShoot.GetTargetType());
        }

        gkAnimation.SetTarget((int)currentShoot.GetTarget(), (int)currentShoot.GetTargetType());

        shootManager.SetShootAttributes(currentShoot);

        // The curve runs from the shot's start position to its target slot, using the
        // three-slots-per-target index.
        shootManager.UpdateCurve(initPositions[(int)currentShoot.GetInitPosition()], targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)]);
        shootManager.SetInitialPositions();

        currentShootEvaluated = false;
        if (!isTraining)
        {
            useQuesito = usePrem = useEscarcha = false;
            pointsManager.DesactivatePorDos();
        }

        if (!useEscarcha)
        {
            shootManager.DeactivateEscarchaFeedback();
        }
    }

    /// <summary>
    /// Prepares a random shot, waits one frame so the new positions apply, then fires it. While
    /// automaticShooting is on, it starts another copy after a further frame, so shots repeat
    /// without end.
    /// </summary>
    IEnumerator ShootAtRandom()
    {
        ReadyShoot(true);
        yield return null;
        shootManager.StartShoot();

        if (useQuesito)
        {
            Debug.Log("ACTIVATE QUESITO");
        }

        if (usePrem)
        {
            // Premonicion takes a zero-based target, hence target - 1.
            prem.Premonicion((int)(currentShoot.GetTarget()) - 1);
        }
        yield return null;

        if (automaticShooting)
        {
            StartCoroutine(ShootAtRandom());
        }
    }

    /// <summary>
    /// Scores only the first input after ReadyShoot; later inputs for the same shot are ignored.
    /// </summary>
    public void EvaluateInput(GOAL_TARGET inputTarget)
    {
        if (!currentShootEvaluated)
        {
            currentShootEvaluated = true;
            pointsManager.EvaluateInput(ValidTarget(inputTarget));
        }
    }

    /// <summary>
    /// Counts an input as correct when its target has the same remainder modulo 3 as the shot's
    /// target. For example, 4 and 7 match (both leave 1), while 4 and 5 do not.
    /// </summary>
    bool ValidTarget(GOAL_TARGET inputTarget)
    {
        if ((int)(inputTarget) % 3 == (int)currentShoot.GetTarget() % 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays one match shot. It prepares the shot, notifies onNextShoot, spawns the cutscene for
    /// the shot type with the main camera off, starts the curve from the ball inside the cutscene,
    /// waits for the clip's length, and then applies power-ups and starts the real shot.
    /// </summary>
    IEnumerator MatchShoot()
    {
        Transform animBall = null;
        float delay = 1.0f;
        GameObject inst = null;
        Vector3 auxDirection = Vector3.zero;
        ReadyShoot();
        yield return null;

        if (onNextShoot != null)
        {
            onNextShoot();
        }

        // Types 9 to 13 are folded onto 0 to 4 so that they reuse the same cutscenes; for example
        // 13 becomes 4.
        int auxType = (int)currentShoot.GetShootType();
        if (auxType >= 9 && auxType <= 13)
        {
            auxType -= 9;
        }

        SHOOT_TYPE sType = (SHOOT_TYPE)auxType;
        // Each case uses the length of the first clip of the prefab's first child Animator as the
        // wait, and places the instance at or near initPoint, or at a fixed penalty spot.
        switch (sType)
        {
            case SHOOT_TYPE.INTERIOR_DER:
                delay = interiorAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(interiorAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 8);
                break;
            case SHOOT_TYPE.INTERIOR_IZQ:
                delay = interiorMirrorAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(interiorMirrorAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 8);
                break;
            case SHOOT_TYPE.REMATE:
                delay = voleaAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(voleaAnim);
                inst.transform.position = initPoint.position;
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                // Where a case rotates the instance, it turns it only around Y toward the target
                // slot, adding a fixed yaw offset per animation in some cases.
                inst.transform.eulerAngles = new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y, 0);
                break;
            case SHOOT_TYPE.FUERA_AREA:
                delay = farAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(farAnim);
                inst.transform.position = initPoint.position;
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                inst.transform.eulerAngles = new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y + 24, 0);
                break;
            case SHOOT_TYPE.CABEZA:
                delay = headerAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(headerAnim);
                inst.transform.position = initPoint.position;
                break;
            case SHOOT_TYPE.COLOCADO_DER:
                delay = leftFoulAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(leftFoulAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 8);
                break;
            case SHOOT_TYPE.COLOCADO_IZQ:
                delay = rightFoulAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(rightFoulAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 8);
                break;
            case SHOOT_TYPE.PENALTI:
                delay = penaltiAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(penaltiAnim);
                inst.transform.position = new Vector3(3.19f, 0, -39.73f);
                break;
            case SHOOT_TYPE.CHILENA:
                delay = chilenaAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(chilenaAnim);
                inst.transform.position = initPoint.position;
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                inst.transform.eulerAngles = new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y + 194, 0);
                break;
            case SHOOT_TYPE.CAÑO:
                delay = cañoAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(cañoAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 10);
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                inst.transform.eulerAngles += new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y - 180, 0);
                break;
            case SHOOT_TYPE.BICICLETA:
                delay = bicicletaAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(bicicletaAnim);
                inst.transform.position = initPoint.position;
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                inst.transform.eulerAngles += new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y + 10, 0);
                break;
            case SHOOT_TYPE.TACON:
                delay = taconAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(taconAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 10);
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                inst.transform.eulerAngles = new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y + 28, 0);
                break;
            case SHOOT_TYPE.FALTA_MESSI:
                delay = faltaMessiAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(faltaMessiAnim);
                inst.transform.position = initPoint.position + new Vector3(5, 0, 10);
                break;
            case SHOOT_TYPE.PENALTI_SUDOR:
                delay = penaltiSudorAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(penaltiSudorAnim);
                inst.transform.position = new Vector3(3.19f, 0, -39.73f);
                break;
            case SHOOT_TYPE.ENTRENADOR_PORTERO:
                delay = entrenadorPorteroAnim.transform.GetChild(0).GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
                inst = Instantiate(entrenadorPorteroAnim);
                inst.transform.position = initPoint.position + new Vector3(0, 0, 10);
                auxDirection = targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)].position - inst.transform.position;
                inst.transform.eulerAngles = new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y, 0);
                break;
        }
        // Kept so that OnShootEnd can destroy the cutscene once the shot ends.
        currentInstance = inst;

        shootManager.HideBall();

        mainCamera.enabled = false;

        // The ball is the first grandchild of the instance; the curve then starts from it, so the
        // shot leaves from where the animated ball is.
        animBall = inst.transform.GetChild(0).GetChild(0);

        shootManager.UpdateCurve(animBall, targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)]);
        shootManager.SetInitialPositions();

        yield return new WaitForSeconds(delay);
        mainCamera.enabled = true;

        // The escarcha power-up lengthens the shot time by half, for example 2.0 to 3.0, after the
        // cutscene, and sends the changed attributes again before the shot starts.
        if (useEscarcha)
        {
            Debug.Log("tiempo anterior: "+currentShoot.GetTime());
            currentShoot.SetTime(currentShoot.GetTime() * 1.5f);
            shootManager.SetShootAttributes(currentShoot);
            Debug.Log("tiempo nuevo: " + currentShoot.GetTime());
            shootManager.ActivateEscarchaFeedback();
        }

        shootManager.StartShoot();

        if (useQuesito)
        {
            shootManager.ActivateTimingFeedback();
        }

        if (usePrem)
        {
            prem.Premonicion((int)(currentShoot.GetTarget()) - 1);
        }
    }

    /// <summary>
    /// Stages one training shot with trainingShooter instead of a cutscene. The shooter is placed
    /// at a fixed spot for PENALTI_PARADA or 5 units past initPoint otherwise, turned toward
    /// targets[5], and after a frame prepared with the target slot. Power-ups are applied before
    /// TriggerShoot.
    /// </summary>
    IEnumerator TrainingShoot()
    {
        Vector3 auxDirection = Vector3.zero;

        currentInstance = null;

        ReadyShoot();

        if (currentShoot.GetTrainingShoot() == TRAINING_SHOOT.PENALTI_PARADA)
        {
            trainingShooter.SetInitialPosition(new Vector3(0.43f, 0, -39.95f));
        }
        else
        {
            trainingShooter.SetInitialPosition(initPoint.position + new Vector3(0, 0, 5));
        }

        auxDirection = targets[5].position - trainingShooter.transform.position;
        trainingShooter.SetRotation(new Vector3(0, Quaternion.LookRotation(auxDirection).eulerAngles.y, 0));

        yield return null;

        trainingShooter.PrepareShoot(currentShoot.GetTrainingShoot(), targets[(int)currentShoot.GetTargetType() + ((int)(currentShoot.GetTarget() - 1) * 3)]);


        if (onNextShoot != null)
        {
            onNextShoot();
        }
        int auxType = (int)currentShoot.GetShootType();
        if (auxType >= 9 && auxType <= 13)
        {
            auxType -= 9;
        }

        if (useQuesito)
        {
            shootManager.ActivateTimingFeedback();
        }

        if (usePrem)
        {
            prem.Premonicion((int)(currentShoot.GetTarget()) - 1);
        }

        if (useEscarcha)
        {
            Debug.Log("tiempo anterior: " + currentShoot.GetTime());
            currentShoot.SetTime(currentShoot.GetTime() * 1.5f);
            shootManager.SetShootAttributes(currentShoot);
            Debug.Log("tiempo nuevo: " + currentShoot.GetTime());
            shootManager.ActivateEscarchaFeedback();
        }
        trainingShooter.TriggerShoot();
    }

    /// <summary>
    /// In training, the ball starts only here, then the kick sound plays; in a match, MatchShoot
    /// has already started it and only the sound plays.
    /// </summary>
    internal void BeginShoot()
    {
        if (IsTraining())
        {
            shootManager.StartShoot();
        }

        PlayShootSound();

    }

    public void TirarRandom()
    {
        StartCoroutine(ShootAtRandom());
    }

    /// <summary>
    /// Plays currentShoot as a match shot only when not simulating, so a debug setter must have
    /// created a shot first.
    /// </summary>
    public void Tirar()
    {
        if (!simulate)
        {
            StartCoroutine(MatchShoot());
        }

    }

    /// <summary>
    /// Builds a COLOCADO_IZQ shot with a random time from 1.5 to 2.5.
    /// </summary>
    public void SetCabezazo()
    {
        currentShoot = new ShootInfo(UnityEngine.Random.Range(1.5f, 2.5f), SHOOT_TYPE.COLOCADO_IZQ);

    }

    public void SetPenalti()
    {
        currentShoot = new ShootInfo(UnityEngine.Random.Range(1.5f, 2.5f), SHOOT_TYPE.COLOCADO_DER);
    }

    /// <summary>
    /// Builds a debug shot from a dropdown index and the slider time, then copies the effect,
    /// position and target that ShootInfo chose back into the UI.
    /// </summary>
    public void SetTiroDebug(int type)
    {
        int auxType = type;
        // Indices above 8 are shifted by 5, so dropdown entry 9 becomes type 14.
        if (auxType > 8)
        {
            //Añadido por si se cambia el dropdown
            auxType += 5;
        }
        currentShoot = new ShootInfo(DebugSlider.value, (SHOOT_TYPE)(auxType));

        DropdownEfecto.value = (int)currentShoot.GetEffect();
        DropdownPosicion.value = (int)currentShoot.GetInitPosition();
        TextTarget.text = ((int)currentShoot.GetTarget()).ToString();

        ReadyShoot();
    }

    /// <summary>
    /// These setters change one field of the existing currentShoot and rerun ReadyShoot, so that
    /// the goalkeeper target and the curve follow the change.
    /// </summary>
    public void SetEfectoDebug(int type)
    {
        currentShoot.SetEffect((EFFECT_TYPE)type);

        ReadyShoot();
    }

    public void SetTargetDebug(int type)
    {
        currentShoot.SetTarget((GOAL_TARGET)type);
        TextTarget.text = type.ToString();

        ReadyShoot();
    }

    public void SetInitPositionDebug(int type)
    {
        currentShoot.SetInitPosition((INIT_POSITION)type);

        ReadyShoot();
    }

    public void ResetTiro()
    {
        SHOOT_TYPE st = (SHOOT_TYPE)DropdownTipo.value;
        Debug.Log(st);
        currentShoot = new ShootInfo(DebugSlider.value, (SHOOT_TYPE)(DropdownTipo.value));

        DropdownTipo.value = (int)currentShoot.GetShootType();
        DropdownEfecto.value = (int)currentShoot.GetEffect();
        DropdownPosicion.value = (int)currentShoot.GetInitPosition();
        TextTarget.text = ((int)currentShoot.GetTarget()).ToString();

        ReadyShoot();
    }

    /// <summary>
    /// Spends the power-up from the inventory first, then sets the effect: 0 sets premonition, 1
    /// timing feedback, 2 double points, and any other value escarcha. In a match the next
    /// ReadyShoot clears these flags again.
    /// </summary>
    public void ActivatePowerUp(int p)
    {
        GameManager.Instance.player.GetInventory().UsePowerUp(p);
        Debug.Log("ActivatePowerUp p: " + p);
        
        //prem, quesito, porDos, escarcha
        switch (p)
        {
            case 0:
                usePrem = true;
                break;
            case 1:
                useQuesito = true;
                break;
            case 2:
                pointsManager.ActivatePorDos();
                break;
            default:
                useEscarcha = true;
                break;
        }

        SlowMotionController.Instance.HidePowerUpAndResetSlowMo();

    }

    /// <summary>
    /// Requires nextShoot to be below the number of opponent events, because shoots is indexed with
    /// it directly.
    /// </summary>
    public void PrepareNextShoot()
    {
        currentShoot = shoots[nextShoot].ToShootInfo();

        StartCoroutine(MatchShoot());
    }

    /// <summary>
    /// The parameter shadows the nextShoot index field; only the given ShootInfo is used.
    /// </summary>
    public void NextTrainingShoot(ShootInfo nextShoot)
    {
        currentShoot = nextShoot;
        StartCoroutine(TrainingShoot());
    }

    /// <summary>
    /// Resets the level state, subscribes the match-finished handler again and restarts the
    /// simulation.
    /// </summary>
    internal void RepeatLevel()
    {
        SetLevelData();
        StartMatchSimulation();
    }

    internal void StartTraining()
    {
        trainingSimulation.BeginTraining();
    }

    public static bool IsTraining()
    {
        return isTraining;
    }

    public bool IsTutorial()
    {
        return _isTutorial;
    }

    

    public ShootInfo GetCurrentShoot()
    {
        return currentShoot;
    }

    internal bool HasUserPassedlevel()
    {
        return _userPassedLevel;
    }

    public void PlayShootSound()
    {
        inGameSFX.PlaySFX((int)SNDS.PATEO);
    }

    public void PlayTeamGoal()
    {
        inGameSFX.PlaySFX((int)SNDS.GOLEQUIPO);
    }

    public void PlayOpponentGoal()
    {
        inGameSFX.PlaySFX((int)SNDS.GOLRIVAL);    
    }

    /// <summary>
    /// Lowers the music to a tenth of the settings volume (0–100 scale), for example 80 gives 0.08,
    /// before the match or training victory sound.
    /// </summary>
    public void PlayVictorySound()
    {
        MusicSource.Instance.FadeToVolume(0.1f * (GameManager.Instance.settings.GetMusicVolume() / 100f));
        if (!isTraining)
        {
            inGameSFX.PlaySFX((int)SNDS.VICTORY);
            //Victoria PARTIDO!!!
        }
        else
        {
            inGameSFX.PlaySFX((int)SNDS.VICTORY_ENTRENAMIENTO);
            //Victoria ENTRENAMIENTO!!!
        }
    }

    public void PlayArbitroSound()
    {
        inGameSFX.PlaySFX((int)SNDS.ARBITRO);
    }

    /// <summary>
    /// Stops any looping sound, such as the decisive-shot drum, and plays the crowd. A good or
    /// perfect save adds a random commentary clip, with the +1 because the integer Range excludes
    /// its upper bound, plus the matching save sound. Any other result plays the miss sound and the
    /// red card.
    /// </summary>
    public void PlayParadaSound()
    {
        inGameSFX.StopLoop();

        inGameSFX.PlaySFX((int)SNDS.ESTADIO);
        if (PointsManager.GetLastParada() == PARADA.GOOD || PointsManager.GetLastParada() == PARADA.PERFECT)
        {
            inGameSFX.PlaySFX(UnityEngine.Random.Range(((int)SNDS.COMENTARIO_PARADA_1), (int)(SNDS.COMENTARIO_PARADA_2 + 1)));
            if (PointsManager.GetLastParada() == PARADA.GOOD)
            {
                inGameSFX.PlaySFX((int)SNDS.PARADA);
            }
            else
            {
                inGameSFX.PlaySFX((int)SNDS.PARADA_INCREIBLE);
            }
        }
        else
        {
            inGameSFX.PlaySFX((int)SNDS.FALLO);
            PlayRedSound();
            //Sonido FALLO!!
        }
    }

    internal void PlayRedSound()
    {
        //Sonido de Tarjeta Roja
        inGameSFX.PlaySFX((int)SNDS.ROJA);
    }

    internal void PlayPitidoSound()
    {
        //Pitido del arbitro
        inGameSFX.PlaySFX((int)SNDS.ARBITRO);
    }

    /// <summary>
    /// Assumes the glove star sounds are consecutive values after STAR_LEVEL_REWARD: glove 1 plays
    /// that sound, glove 2 the next one, and so on.
    /// </summary>
    internal void PlayGuanteSound(int guante)
    {
        //Sonido de star en guante "guante"
        inGameSFX.PlaySFX((int)SNDS.STAR_LEVEL_REWARD + guante - 1);
    }
}
