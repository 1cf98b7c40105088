// The gameplay scenes: GameplayDayTraining (4), GameplayDayMatch (5), GameplayNightMatch (6), ULTIMATEDEBUG (7).
// One builder makes what every gameplay scene holds (pitch, ball, keeper, shot and points managers,
// cinematics, HUD, end screens); each scene adds its own part (the shooter, the team icons, the debug canvas).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class GameplayScenes
{
    /// <summary>
    /// The day and night matches build the same scene. Only the debug scene passes an extra step,
    /// which also turns off lm.simulate below.
    /// </summary>
    public static void BuildTraining() { Build(true, null); }
    public static void BuildDayMatch() { Build(false, null); }
    public static void BuildNightMatch() { Build(false, null); }
    public static void BuildDebug() { Build(false, DebugCanvas); }

    private static GameObject _tutorialPanel;

    /// <summary>The tutorial steps' speech panel (TutorialData names it "TutorialConversationPanel").</summary>
    public static GameObject TutorialPanel => _tutorialPanel ?? (_tutorialPanel = Engine.Prefab(() =>
    {
        TutorialConversationPanel p = Make<TutorialConversationPanel>("TutorialConversationPanel");
        p.text = Make<TextMeshProUGUI>("TutorialText", p.transform);
        p.continueButton = Make<Button>("ContinueButton", p.transform);
        return p.gameObject;
    }));

    private static void Build(bool training, Action<LevelManager> extra)
    {
        // Pitch and cameras: the keeper stands at z -50 facing the shooters.
        Camera cam = Make<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        // The camera stands 4 units behind the keeper's line at z -50, at height 1.6, and its
        // follow point sits at z -53.
        cam.transform.position = new Vector3(0, 1.6f, -54);
        cam.gameObject.AddComponent<GameCameraAdapter>();
        cam.gameObject.AddComponent<CameraShake>();
        LookAtTarget look = cam.gameObject.AddComponent<LookAtTarget>();
        look.posRef = Go("CameraFollow", null).transform;
        look.posRef.position = new Vector3(0, 1.8f, -53);
        look.posSpeed = 1;
        DramaticCamera dramatic = cam.gameObject.AddComponent<DramaticCamera>();
        dramatic.cameraFlashes = Go("CameraFlashes", cam.transform, false);
        dramatic.dramaticPosX = 3;
        dramatic.dramaticRotY = 15;
        // The field, crowd and fan exist only in match scenes; training has none of them.
        if (!training)
        {
            MeshRenderer field = Make<MeshRenderer>("GoalKeeper_Prop_NewSoccerField");
            field.sharedMaterial = new Material(Shader.Find("Standard")) { name = "Grass" };
            field.gameObject.AddComponent<GrassGenerator>();
            PublicoAnimation crowd = Make<PublicoAnimation>("Publico");
            crowd.publico = new Material(Shader.Find("Unlit/Texture"));
            crowd.texturasPublico = new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4) };
            crowd.timeToChange = 0.25f;
            Make<Animator>("Aficionado").gameObject.AddComponent<TestLastima>();
        }
        TransparentOnShoot net = Make<MeshRenderer>("Porteria").gameObject.AddComponent<TransparentOnShoot>();
        net.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        net.defaultColor = Color.white;
        net.transparentColor = new Color(1, 1, 1, 0.3f);

        // Managers.
        LevelManager lm = Make<LevelManager>("LevelManager");
        // Simulation is on in the training and match scenes and off only in the debug scene.
        lm.simulate = extra == null;
        lm.mainCamera = cam;
        lm.initPoint = Go("InitPoint", lm.transform).transform;
        // A shot runs from InitPoint at z -30 to EndPoint at z -50, and reference starts at the
        // init point.
        lm.initPoint.position = new Vector3(0, 0.1f, -30);
        lm.endPoint = Go("EndPoint", lm.transform).transform;
        lm.endPoint.position = new Vector3(0, 1, -50);
        lm.reference = lm.initPoint;
        lm.lineRenderer = Make<LineRenderer>("ShotLine", lm.transform);
        // 27 targets, index type + (zone - 1) * 3; zones in rows of three (bottom, middle, top), types CLOSE/NORMAL/FAR.
        lm.targets = new Transform[27];
        // Here the zone is i / 3 (0 to 8) and the type is i % 3. x = (zone % 3 - 1) * 2.4 * (1 +
        // type * 0.1) gives columns left, centre and right, spread wider for farther types; y =
        // 0.4 + (zone / 3, integer) * 0.8 gives rows at 0.4, 1.2 and 2.0. For i = 17 (zone 5, type
        // 2): x = 1 * 2.4 * 1.2 = 2.88, y = 1.2, z = -50.2.
        for (int i = 0; i < 27; i++)
        {
            lm.targets[i] = Go("Target" + i, lm.transform).transform;
            int zone = i / 3;
            lm.targets[i].position = new Vector3((zone % 3 - 1) * 2.4f * (1 + i % 3 * 0.1f), 0.4f + zone / 3 * 0.8f, -50.2f);
        }
        lm.initPositions = new Transform[9];
        for (int i = 0; i < 9; i++)
        {
            lm.initPositions[i] = Go("InitPosition" + i, lm.transform).transform;
            // The nine start positions lie in columns at x -9, 0 and 9, in rows at z -25, -32 and
            // -39 (integer i / 3 times 7).
            lm.initPositions[i].position = new Vector3((i % 3 - 1) * 9f, 0.1f, -25 - i / 3 * 7f);
        }
        // The sound list is filled with 17 clips, named after SNDS values 0 to 16 by index.
        lm.inGameSFX = Sfx(lm.transform, 17);
        string[] anims = { "headerAnim", "penaltiAnim", "farAnim", "rightFoulAnim", "leftFoulAnim", "interiorAnim", "interiorMirrorAnim", "voleaAnim",
                           "chilenaAnim", "cañoAnim", "bicicletaAnim", "taconAnim", "faltaMessiAnim", "penaltiSudorAnim", "entrenadorPorteroAnim" };
        // Each name must be a public field of LevelManager: GetField returns null for any other
        // name, and SetValue then throws while the scene is built.
        foreach (string a in anims)
            typeof(LevelManager).GetField(a).SetValue(lm, ShotAnimation(a));

        MatchSimulation match = Make<MatchSimulation>("MatchSimulation");
        match.levelManager = lm;
        // The match simulation and the level manager hold references to each other.
        lm.matchSimulation = match;

        // The ball, its trails and looks.
        ShootManager shoot = Make<ShootManager>("ShootManager");
        BallRendererController ball = Make<BallRendererController>("Pelota");
        ball.gameObject.AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<Collider>();
        ball.ballRenderer = ball.gameObject.AddComponent<MeshRenderer>();
        ball.trail = ball.gameObject.AddComponent<TrailRenderer>();
        ball.feedbackTrail = Make<TrailRenderer>("FeedbackTrail", ball.transform);
        // The feedback trail starts disabled and is shared by TimingColouring, which colours it
        // red, yellow or green for bad, good or perfect timing, and by Quesito.
        ball.feedbackTrail.enabled = false;
        ball.feedbackTrail.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
        TimingColouring timing = ball.feedbackTrail.gameObject.AddComponent<TimingColouring>();
        timing.badColor = Color.red;
        timing.goodColor = Color.yellow;
        timing.perfectColor = Color.green;
        ball.escarcha = Panel("Escarcha", ball.transform);
        Go("BallShadow", ball.transform).AddComponent<BallShadow>();
        shoot.ball = ball.transform;
        // BallPhysics lives on the ball object and points back to the ShootManager through bm.
        shoot.ballPhys = ball.gameObject.AddComponent<BallPhysics>();
        shoot.ballPhys.bm = shoot;
        shoot.particles = Make<ParticleSystem>("ParadaParticles");
        shoot.particles.loop = false;
        lm.shootManager = shoot;

        // The keeper: child 0 is the character; the save animators give the save times.
        GKAnimationManager gk = Make<GKAnimationManager>("GameplayGoalkeeper");
        gk.transform.position = new Vector3(0, 0, -50);
        // In matches the keeper wears the player's kit (a substitute's kit in the entry scene when not a starter).
        gk.myAnim = training ? Make<Animator>("Portero", gk.transform) : HomeLocker.Keeper("Portero", gk.transform, true).gameObject.AddComponent<Animator>();
        MeshRenderer shirtName = Make<MeshRenderer>("ShirtNameRenderer", gk.myAnim.transform);
        shirtName.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
        gk.myAnim.gameObject.AddComponent<RenderToTexture>().fontMaterial = shirtName;
        shoot.leftHandBone = Go("LeftHand", gk.myAnim.transform).transform;
        gk._perfectSaveAnimator = Animated(Go("PerfectSaveReference", gk.transform), Clip("PerfectSave", 0.5f));
        gk._goodSaveAnimator = Animated(Go("GoodSaveReference", gk.transform), Clip("GoodSave", 0.4f));
        gk.shoot = shoot;
        gk.gameObject.AddComponent<GKCollisionManager>().colliders = new[] { Go("BodyCollider", gk.myAnim.transform), Go("HandsCollider", gk.myAnim.transform) };
        // One keeper is shared by the ShootManager and the LevelManager.
        shoot.gkAnimation = lm.gkAnimation = gk;

        PointsManager points = Make<PointsManager>("PointsManager");
        points.perfectInterval = 0.1f;
        points.goodInterval = 0.3f;
        points.shoot = shoot;
        points.gkAnimation = gk;
        points.ballTransform = ball.transform;
        // One PointsManager is shared by the keeper, the trail colouring and the level manager;
        // its perfect window is narrower than its good one.
        gk.pointsManager = timing.pointsManager = lm.pointsManager = points;

        // Input: nine tappable zones in front of the goal.
        InputManager input = Make<InputManager>("InputManager");
        input.inputCamera = cam;
        // Mask bit 8 matches layer 8, which each InputTarget is given below.
        input.inputLayer = 1 << 8;
        input.inputFeedback = Make<ParticleSystem>("InputFeedback", input.transform);
        input.inputFeedback.loop = false;
        for (int z = 1; z <= 9; z++)
        {
            InputTarget t = Make<InputTarget>("InputTarget" + z, input.transform);
            t.gameObject.AddComponent<Collider>();
            t.gameObject.layer = 8;
            t.target = (GOAL_TARGET)z;
            // Zone z (1 to 9) sits 1 unit in front of that zone's NORMAL target, index (z - 1) * 3
            // + 1. For z = 5 that is target 13 (zone 4, type 1), so the InputTarget lands at (0,
            // 1.2, -51.2).
            t.transform.position = lm.targets[(z - 1) * 3 + 1].position + new Vector3(0, 0, -1);
        }

        Premonition prem = Make<Premonition>("Premonition");
        prem.children = new GameObject[9];
        for (int z = 0; z < 9; z++)
        {
            // The premonition points use the same middle targets as the input zones; array slot z
            // holds PostedPoint z + 1.
            prem.children[z] = Go("PostedPoint" + (z + 1), prem.transform);
            prem.children[z].transform.position = lm.targets[z * 3 + 1].position;
        }
        prem.premonition = Panel("PremonitionMarker", prem.transform);
        lm.prem = prem;

        // Cinematics: one prefab per scene value, indexed by the enum.
        CinematicManager cine = Make<CinematicManager>("CinematicManager");
        cine._playerCam = cam;
        cine.fadeCamera = Make<Camera>("FadeCamera", cine.transform);
        cine.fadeCamera.enabled = false;
        cine.fadeSpeed = 2;
        cine.fadeCanvas = Go("FadeCanvas", cine.transform, false);
        cine.image = Make<Image>("Fade", cine.fadeCanvas.transform);
        // The arguments are kind, clip length in seconds, prefab count, goal event, end event,
        // then the scene names. Count must not exceed the number of names, or names[i] throws.
        cine.prefabsEntryScenes = Cinematics("Entry", 3, 2, false, true, "MATCH", "TRAINING");
        cine.prefabsOpponentEvents = Cinematics("Opponent", 2, 3, false, true, "ATAQUE", "CORNER", "FALTA");
        cine.prefabsTeamEvents = Cinematics("TeamGoal", 3, 3, true, true, "GOL_JUGADA", "GOL_CABEZA", "GOL_FALTA");
        cine.prefabsOpponentGoals = Cinematics("OpponentGoal", 3, 3, true, true, "GOL_JUGADA", "GOL_CABEZA", "GOL_FALTA");
        cine.prefabsCounterAttacks = Cinematics("CounterAttack", 3, 4, true, true, "IZQUIERDA", "CENTRO", "DERECHA", "LARGO");
        cine.prefabsMatchScenes = Cinematics("Match", 2, 2, false, true, "INICIO", "DESCANSO");
        // End scenes hold until a tap (a lost level then goes home); the results panel stays over them.
        cine.prefabsEndScenes = Cinematics("End", 3, 5, false, false, "MATCH_WIN", "MATCH_LOSE", "TRAINING_WIN", "TRAINING_NORMAL", "TRAINING_FAIL");

        // HUD and end screens.
        GameObject canvas = Go("Canvas");
        LevelUIController ui = Make<LevelUIController>("LevelUI", canvas.transform);
        // The LevelUI and the match simulation share the same LevelManager.
        ui.levelManager = match.levelManager = lm;
        match.levelUI = ui;
        ui.scoreText = Make<Text>("Score", canvas.transform);
        ui.minuteText = Make<Text>("Minute", canvas.transform);
        ui.shootsText = Make<Text>("Shots", canvas.transform);
        ui.imageLocal = Go("ImageLocal", canvas.transform);
        ui.imageOpponent = Go("ImageOpponent", canvas.transform);
        ui.pauseButton = Go("PauseButton", canvas.transform);
        ui.goalLetters = Panel("GoalLetters", canvas.transform);
        ui.goalLetters.AddComponent<ShakeGoalLetters>();
        ui.goalLetters.AddComponent<ObjectShake>();
        ui.failAnim = Panel("FailFeedback", canvas.transform);
        ui.feedbackFail = Make<TextMeshProUGUI>("FeedbackFail", ui.failAnim.transform);
        ui.repeatEventPanel = Panel("RepeatEventPanel", canvas.transform);
        ui.repeatEventPanel.AddComponent<Animation>().clip = Clip("RepeatEventShake", 0.5f);
        ui.costeRepetirEvento = Make<TextMeshProUGUI>("RepeatCost", ui.repeatEventPanel.transform);
        ui.currentBilletes = Make<TextMeshProUGUI>("Diamonds", ui.repeatEventPanel.transform);
        ui.miniShop = Panel("MiniShop", canvas.transform);
        ui.billetes_1_price = Make<TextMeshProUGUI>("Price1", ui.miniShop.transform);
        ui.billetes_2_price = Make<TextMeshProUGUI>("Price2", ui.miniShop.transform);
        ui.billetes_3_price = Make<TextMeshProUGUI>("Price3", ui.miniShop.transform);
        ui.billetes_4_price = Make<TextMeshProUGUI>("Price4", ui.miniShop.transform);
        ui.failedLevel = Panel("FailedLevel", canvas.transform);
        ui.failedLevelText = Make<TextMeshProUGUI>("FailedLevelText", ui.failedLevel.transform);
        ui.endLevelPanel = Panel("EndLevelPanel", canvas.transform);
        ui.titleText = Make<TextMeshProUGUI>("Title", ui.endLevelPanel.transform);
        // The end window shows the match result or the training's points (RepeatLevel hides them with it).
        ui.matchResult = Panel("MatchResult", ui.endLevelPanel.transform);
        ui.endResult = Make<Text>("EndResult", ui.matchResult.transform);
        ui.pointsTraining = Panel("PointsTraining", ui.endLevelPanel.transform);
        ui.trainingPointsBar = Make<Image>("EndPointsBar", ui.pointsTraining.transform);
        ui.stars1Points = Make<Text>("Star1Points", ui.pointsTraining.transform);
        ui.stars2Points = Make<Text>("Star2Points", ui.pointsTraining.transform);
        ui.stars3Points = Make<Text>("Star3Points", ui.pointsTraining.transform);
        ui.rewards = Make<Text>("Rewards", ui.endLevelPanel.transform);
        ui.stars = Make<Image>("Stars", ui.endLevelPanel.transform, false);
        ui.rewardImage = Make<Image>("RewardImage", ui.endLevelPanel.transform, false);
        ui.afterGameShake = Make<CameraShake>("AfterGameShake", ui.endLevelPanel.transform);
        ui.guante1 = Make<ParticleSystem>("Guante1", ui.endLevelPanel.transform);
        ui.guante2 = Make<ParticleSystem>("Guante2", ui.endLevelPanel.transform);
        ui.guante3 = Make<ParticleSystem>("Guante3", ui.endLevelPanel.transform);
        ui.performanceRecap = Panel("PerformanceRecap", ui.endLevelPanel.transform);
        ui.goodSavesQ = Make<Text>("GoodSavesQ", ui.performanceRecap.transform);
        ui.goodSavesText = Make<Text>("GoodSavesGold", ui.performanceRecap.transform);
        ui.perfectSavesQ = Make<Text>("PerfectSavesQ", ui.performanceRecap.transform);
        ui.perfectSavesText = Make<Text>("PerfectSavesGold", ui.performanceRecap.transform);
        ui.totalExtraText = Make<Text>("TotalGold", ui.performanceRecap.transform);
        ui.localTeam = Make<Image>("LocalTeam", ui.matchResult.transform);
        ui.opponentTeam = Make<Image>("OpponentTeam", ui.matchResult.transform);

        TrainingPointsBar bar = Make<TrainingPointsBar>("TrainingProgress", canvas.transform);
        // It is registered in Panels so Show lists the training progress bar when it is visible.
        Panels.Add(bar.gameObject);
        bar.pointsBar = Make<Image>("PointsBar", bar.transform);
        ui.trainingProgress = bar.gameObject;

        BarraMotivacion barra = Make<BarraMotivacion>("BarraMotivacion", canvas.transform);
        barra.BarritasParent = Go("Barritas", barra.transform).transform;
        // Sixteen Barrita children are made under BarritasParent.
        for (int i = 0; i < 16; i++)
            Go("Barrita" + i, barra.BarritasParent);
        barra.BarraCompleta = Panel("BarraCompleta", barra.transform);
        barra.pointsText = Make<Text>("SavePoints", barra.transform);
        // The clip is added under the name "FadeUp", by which it can be played.
        barra.pointsText.gameObject.AddComponent<Animation>().AddClip(Clip("FadeUp", 1), "FadeUp");
        points.barraUI = barra;

        // In-shot power-ups, opened by the slow motion of a shot's run-up.
        PowerUpsManager powerUps = Make<PowerUpsManager>("PowerUpsManager", canvas.transform);
        powerUps.powerUps = Panel("PowerUpsPanel", powerUps.transform);
        GameObject window = Go("PowerUpsWindow", powerUps.powerUps.transform);
        window.AddComponent<Animation>().clip = Clip("ClosePowerUps", 0.3f);
        powerUps.quantities = new Text[4];
        powerUps.icons = new Image[4];
        powerUps.buttons = new Button[4];
        // This order fixes each power-up's index across the buttons, icons and quantities arrays.
        string[] names = { "Premonicion", "Quesito", "PorDos", "Escarcha" };
        for (int i = 0; i < 4; i++)
        {
            powerUps.buttons[i] = Make<Button>(names[i], window.transform);
            powerUps.icons[i] = powerUps.buttons[i].gameObject.AddComponent<Image>();
            powerUps.quantities[i] = Make<Text>(names[i] + "Count", powerUps.buttons[i].transform);
        }
        powerUps.fillingBall = Make<Image>("FillingBall", window.transform);
        powerUps.unavailableColor = new Color(0.5f, 0.5f, 0.5f, 1);
        ui.powerUpsPanel = powerUps.powerUps;
        SlowMotionController slowMo = Make<SlowMotionController>("SlowMotionController");
        // The decelerate curve falls linearly from 1 to 0.2 over 0.8, and the accelerate curve
        // rises back from 0.2 to 1 over the same span.
        slowMo.decelerateCurve = AnimationCurve.Linear(0, 1, 0.8f, 0.2f);
        slowMo.acelerateCurve = AnimationCurve.Linear(0, 0.2f, 0.8f, 1);
        slowMo.panelPowerUps = powerUps;
        Quesito quesito = Make<Image>("Quesito", canvas.transform).gameObject.AddComponent<Quesito>();
        quesito.levelManager = lm;
        quesito.trail = ball.feedbackTrail;
        ui.pausePanel = Panel("PausePanel", canvas.transform);

        Make<TutorialManager>("TutorialManager");
        Make<Canvas>("TutorialCanvas");

        JugadoresRelleno players = Make<JugadoresRelleno>("Jugadores");
        players.lm = lm;
        players.equipoAnimators = new[] { Make<Animator>("Defensa1", players.transform), Make<Animator>("Defensa2", players.transform) };
        players.oponenteAnimators = new[] { Make<Animator>("Delantero1", players.transform), Make<Animator>("Delantero2", players.transform) };
        dramatic.lm = lm;

        // The debug scene plays in the mode of the last level, so it holds the training simulation too.
        if (training || extra != null)
        {
            TrainingSimulation ts = Make<TrainingSimulation>("TrainingSimulation");
            ts.levelManager = lm;
            ts.pointsManager = points;
            ts.levelUI = ui;
            ts.pointsBar = bar;
            ts.cinematicManager = cine;
            ts.AddTiros = Panel("AddTirosPanel", canvas.transform);
            ts.AddTiros.AddComponent<Animation>().clip = Clip("AddTirosShake", 0.5f);
            ts.costeBills = Make<TextMeshProUGUI>("AddTirosCost", ts.AddTiros.transform);
            ts.currentBills = Make<TextMeshProUGUI>("AddTirosDiamonds", ts.AddTiros.transform);
            ts.noBills = Panel("NoBillsPanel", canvas.transform);
            lm.trainingSimulation = points.trainingSimulation = ts;
        }
        if (training)
        {
            // The shooter: its "Shoot" clip kicks the ball (BeginShoot) at the moment of the kick.
            Transform shooterParent = Go("ShooterReference").transform;
            TrainingShooter shooter = Make<TrainingShooter>("Shooter", shooterParent);
            shooter.parentReference = shooterParent;
            shooter.shootManager = shoot;
            shooter.barrera = Go("Barrera", shooterParent);
            // There is one reference per TRAINING_SHOOT value 0 to 12, named after the value, all
            // at the same local offset as the ball in ShotAnimation.
            shooter.shootReferences = new Transform[13];
            for (int i = 0; i < 13; i++)
            {
                shooter.shootReferences[i] = Go(((TRAINING_SHOOT)i).ToString(), shooter.transform).transform;
                shooter.shootReferences[i].localPosition = new Vector3(0.3f, 0.1f, -0.8f);
            }
            // Idle is the default state; the Shoot state, its self-transition and the float
            // parameter ShootType are added to the same controller.
            Animator shooterAnim = Animated(shooter.gameObject, Clip("Idle", 0));
            shooterAnim.runtimeAnimatorController.AddState("Shoot", Clip("Shoot", 1, ("BeginShoot", 0.6f)));
            shooterAnim.runtimeAnimatorController.AddTransition("Shoot", "Shoot");
            shooterAnim.runtimeAnimatorController.AddParameter("ShootType", AnimatorControllerParameterType.Float);
            lm.trainingShooter = shooter;
        }
        else
        {
            TeamIcons icons = Make<TeamIcons>("TeamIcons", canvas.transform);
            // One icon per team is loaded, from TeamIcon0 up to Teams - 1.
            icons.teamIcons = new Sprite[HomeLocker.Teams];
            for (int i = 0; i < HomeLocker.Teams; i++)
                icons.teamIcons[i] = Asset<Sprite>("TeamIcon" + i);
        }

        // The extra step runs before Wire, so anything it builds, such as the debug canvas, is
        // wired too.
        extra?.Invoke(lm);
        Wire(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
    }

    /// <summary>
    /// ULTIMATEDEBUG: LevelManager's debug canvas (shot type, effect, start, target, time) and its buttons.
    /// The shots are kicked by hand: neither simulation runs.
    /// </summary>
    private static void DebugCanvas(LevelManager lm)
    {
        // Both simulations exist in this scene, because Build makes the training one whenever an
        // extra step is given.
        lm.matchSimulation.enabled = false;
        lm.trainingSimulation.enabled = false;
        lm.CanvasDebug = Go("CanvasDebug");
        // There are 15 shot-type entries: indices 0 to 8 map to SHOOT_TYPE 0 to 8, and indices 9
        // to 14 skip ahead by 5, to 14 to 19. So from entry 9 up, the dropdown index differs from
        // the SHOOT_TYPE value (entry 9 is SHOOT_TYPE 14).
        lm.DropdownTipo = Options(Make<Dropdown>("DropdownTipo", lm.CanvasDebug.transform), 15, i => ((SHOOT_TYPE)(i > 8 ? i + 5 : i)).ToString());
        lm.DropdownEfecto = Options(Make<Dropdown>("DropdownEfecto", lm.CanvasDebug.transform), 7, i => ((EFFECT_TYPE)i).ToString());
        lm.DropdownPosicion = Options(Make<Dropdown>("DropdownPosicion", lm.CanvasDebug.transform), 9, i => ((INIT_POSITION)i).ToString());
        lm.DebugSlider = Make<Slider>("DebugSlider", lm.CanvasDebug.transform);
        // The slider spans 0.75 to 3 and starts at 2.
        lm.DebugSlider.minValue = 0.75f;
        lm.DebugSlider.maxValue = 3;
        lm.DebugSlider.value = 2;
        lm.TextTarget = Make<Text>("TextTarget", lm.CanvasDebug.transform);
        // Each handler receives the selected entry's index.
        lm.DropdownTipo.onValueChanged.AddListener(lm.SetTiroDebug);
        lm.DropdownEfecto.onValueChanged.AddListener(lm.SetEfectoDebug);
        lm.DropdownPosicion.onValueChanged.AddListener(lm.SetInitPositionDebug);
        Make<CurveEditor>("CurveEditor", lm.CanvasDebug.transform);
    }

    private static Dropdown Options(Dropdown d, int count, Func<int, string> name)
    {
        // Entries are appended after any the dropdown already has, each named by the function of
        // its index.
        for (int i = 0; i < count; i++)
            d.options.Add(new Dropdown.OptionData(name(i)));
        return d;
    }

    private static SFX Sfx(Transform parent, int clips)
    {
        SFX sfx = Make<AudioSource>("InGameSFX", parent).gameObject.AddComponent<SFX>();
        sfx.audioLoopSource = Make<AudioSource>("LoopSource", sfx.transform);
        sfx.sfxList = new AudioClip[clips];
        for (int i = 0; i < clips; i++)
            sfx.sfxList[i] = Asset<AudioClip>(((SNDS)i).ToString());
        return sfx;
    }

    private static AnimationClip Clip(string name, float length, params (string function, float time)[] events)
    {
        // Each event is added at its time within the clip, for example SlowDown at 0.3 s in a shot
        // animation.
        AnimationClip clip = new AnimationClip(name, length);
        foreach ((string function, float time) in events)
            clip.AddEvent(new AnimationEvent { functionName = function, time = time });
        return clip;
    }

    /// <summary>An Animator whose default state plays the clip.</summary>
    private static Animator Animated(GameObject go, AnimationClip clip)
    {
        Animator animator = go.AddComponent<Animator>();
        // Every call makes a new controller, whose single state is named after the clip.
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        animator.runtimeAnimatorController.AddState(clip.name, clip);
        return animator;
    }

    /// <summary>
    /// A shot animation: child 0 is the shooter (its clip's length is the run-up), whose child 0 is
    /// the ball. The run-up slows the game and opens the power-up panel; the kick speeds it up again.
    /// </summary>
    private static GameObject ShotAnimation(string name)
    {
        return Engine.Prefab(() =>
        {
            GameObject root = Go(name);
            GameObject shooter = Go("Shooter", root.transform);
            // The run-up clip lasts 1.5 s, with SlowDown at 0.3 s and SpeedUp at its very end.
            Animated(shooter, Clip(name, 1.5f, ("SlowDown", 0.3f), ("SpeedUp", 1.5f)));
            shooter.AddComponent<ActivateSlowMo>();
            Go("Ball", shooter.transform).transform.localPosition = new Vector3(0.3f, 0.1f, -0.8f);
            return root;
        });
    }

    /// <summary>Cinematic prefabs, one per scene value; goal scenes show the goal, the last frame ends the cinematic.</summary>
    private static GameObject[] Cinematics(string kind, float length, int count, bool goal, bool ends, params string[] names)
    {
        GameObject[] prefabs = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // The name is declared inside the loop, so each factory below captures its own. With
            // kind "TeamGoal", i = 1 gives "TeamGoal_GOL_CABEZA".
            string name = kind + "_" + names[i];
            prefabs[i] = Engine.Prefab(() =>
            {
                GameObject root = Go(name);
                List<(string, float)> events = new List<(string, float)>();
                // The goal event fires at 60% of the clip (1.8 s for length 3), and the end event
                // fires at its last moment.
                if (goal)
                    events.Add(("Goal", length * 0.6f));
                if (ends)
                    events.Add(("EndCinematic", length));
                Animated(root, Clip(name, length, events.ToArray()));
                root.AddComponent<ActivateSlowMo>();
                if (kind == "Opponent")
                    root.AddComponent<OverrideGKAnimation>().myAnim = Animated(Go("PorteroPose", root.transform), Clip(name + "_Keeper", length));
                // This visible text names the cinematic, so Show reports which one is on screen.
                Make<TextMeshProUGUI>("Cinematic", root.transform).text = "cinematic " + name;
                return root;
            });
        }
        return prefabs;
    }
}
