// Scene Home (build index 2): seasons, levels, bars, daily rewards, settings, shop and locker room.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Assembles the whole Home scene in one pass, hanging most widgets off a CanvasGeneralController
/// on the EventSystem object. Build creates the canvas and menu sound first. It then adds the bars,
/// the seasons screen, the weeks and level details through BuildLevels, daily rewards and missions
/// through BuildDaily, then settings, rating, cross promotion and the tutorial. HomeShop and
/// HomeLocker add their parts under the same canvas, and only after that can the tutorial be
/// pointed at the bag panel and the locker canvas. Wire runs last over every root object of the
/// active scene, once everything exists.
/// </summary>
public static class HomeScene
{
    public static void Build()
    {
        GameObject canvas = UIObject("Canvas", null);
        canvas.AddComponent<Canvas>();
        // The controller and the EventSystem share one object, named EventSystem.
        CanvasGeneralController cgc = Make<CanvasGeneralController>("EventSystem");
        cgc.gameObject.AddComponent<EventSystem>();
        cgc.generalCanvas = UI<Canvas>("GeneralCanvas", canvas.transform);
        Transform g = cgc.generalCanvas.transform;
        SFX sfx = Make<SFX>("MenuSFX");
        // The loop source is whatever AudioSource already sits on the SFX object.
        sfx.audioLoopSource = sfx.GetComponent<AudioSource>();
        // Five half-second clips, Sfx0 to Sfx4; the top bar uses this same SFX.
        sfx.sfxList = new AudioClip[5];
        for (int i = 0; i < 5; i++)
            sfx.sfxList[i] = new AudioClip("Sfx" + i, 0.5f);
        cgc.menuSFX = sfx;
        // The floating offer holds an icon, a button and an ads-used counter, none of which is
        // kept in a field.
        cgc.floatingOffer = UIPanel("FloatingOffer", g);
        UIObject("Icon", cgc.floatingOffer.transform); UIObject("Button", cgc.floatingOffer.transform);
        UI<TextMeshProUGUI>("AdsUsed", cgc.floatingOffer.transform);
        cgc.backMundos = UIPanel("BackMundos", g);
        cgc.rewardedForEnergy = UIPanel("RewardedForEnergy", g);
        cgc.facebookGiftPanel = UIPanel("FacebookGift", g);
        // The gift panel's close button deactivates that panel.
        SetActiveButton("FacebookGiftClose", cgc.facebookGiftPanel.transform, cgc.facebookGiftPanel, false);

        TopBarControl top = UI<TopBarControl>("TopBar", g);
        // Bars gives the top bar its Close and Reset states, and the controller keeps the
        // resulting animator.
        cgc.topBarAnimator = Bars(top.gameObject);
        top.menuSFX = sfx;
        top.cantidadVidas = UI<TextMeshProUGUI>("Energy", top.transform);
        top.Monedas = UI<Text>("Coins", top.transform);
        top.Billetes = UI<Text>("Diamonds", top.transform);
        top.ReferenciaMonedas = UIObject("CoinsRef", top.transform);
        top.ReferenciaBilletes = UIObject("DiamondsRef", top.transform);
        // Coin and bill prefabs, which get MoveObjectTo from Flier.
        top.PrefabMoneda = Flier("Coin");
        top.PrefabBillete = Flier("Bill");
        top.rayoCharging = UI<Image>("EnergyCharging", top.transform);
        // The Ray image sits inside a FullEnergy panel created in the same call.
        top.fullEnergy = UI<RawImage>("Ray", UIPanel("FullEnergy", top.transform, true).transform);
        top.panelInfoVidas = UIPanel("InfoVidas", top.transform);
        top.infoVidasText = UI<TextMeshProUGUI>("InfoVidasText", top.panelInfoVidas.transform);
        top.rayosEnergia = UI<ParticleSystem>("EnergyRays", top.transform);

        BotBarControl bot = UI<BotBarControl>("sidebar", g);
        cgc.sideBarAnimator = Bars(bot.gameObject);
        bot.textoBolsasPorAbrir = UI<Text>("BagCount", UIPanel("BagBadge", bot.transform).transform);
        // The flying bag carries an Image on its root; the flying power-up also carries a TMP text
        // on its Amount child.
        bot.bolsaAnimPrefab = Flier("FlyingBag", typeof(Image));
        bot.inventoryTransform = UI<RectTransform>("Inventory", bot.transform);
        bot.avisoEquipaciones = UIPanel("NewGearMark", bot.transform);
        bot.referenciaPowerUps = UIObject("PowerUpsRef", bot.transform);
        bot.powerUpPrefab = Flier("FlyingPowerUp", typeof(Image), typeof(TextMeshProUGUI));

        // Seasons screen: a strip of 5 pages, one stadium button per season.
        WorldUIController worlds = UI<WorldUIController>("PanelMundos", g);
        cgc.mundos = worlds.gameObject;
        worlds.canvasGeneralController = cgc;
        worlds.adaptWorlds = UI<AdaptFullScreenWorlds>("Strip", worlds.transform);
        worlds.adaptWorlds.canvasTransform = canvas.GetComponent<RectTransform>();
        worlds.adaptWorlds.contenedor = UI<RectTransform>("Container", worlds.transform);
        worlds.defaultMat = Mat("Default");
        // Four arrays of five entries, one slot per season, filled together by the loop below.
        worlds.StarsWorlds = new Text[5];
        worlds.WorldsButtons = new Button[5];
        worlds.EstadioAnimation = new Animation[5];
        worlds.seasonsText = new TextMeshProUGUI[5];
        for (int i = 0; i < 5; i++)
        {
            // Buttons are numbered from 1 while the arrays count from 0, so index 0 is Season1.
            // Every button starts non-interactable.
            Button b = UI<Button>("Season" + (i + 1), worlds.adaptWorlds.transform);
            b.targetGraphic = b.gameObject.AddComponent<Image>();
            b.interactable = false;
            worlds.WorldsButtons[i] = b;
            // Each stadium gets its own ClickEnEstadio animation, which does not play
            // automatically.
            worlds.EstadioAnimation[i] = Anim(b.gameObject, "ClickEnEstadio", 0.3f);
            worlds.StarsWorlds[i] = UI<Text>("Stars", UI<Image>("StarsFrame", b.transform).transform);
            worlds.seasonsText[i] = UI<TextMeshProUGUI>("SeasonName", b.transform);
        }
        worlds.panelWinTemporada = UIPanel("PanelWinTemporada", worlds.transform);
        // On the seasons screen, this is the only clip set to play automatically.
        Anim(worlds.panelWinTemporada, "panelWinTemporadaAnim", 0.5f, true);
        worlds.panelVacaciones = UIPanel("PanelVacaciones", worlds.transform);
        worlds.periodico = UI<Image>("Periodico", worlds.panelVacaciones.transform);
        // Two newspaper sprites, one Spanish and one English, for the periodico image.
        worlds.periodicoSpain = Asset<Sprite>("PeriodicoSpain");
        worlds.periodicoEnglish = Asset<Sprite>("PeriodicoEnglish");
        worlds.panelPackOffer = UIPanel("PanelPackOffer", worlds.transform);
        PackUIController pack = worlds.pack = UI<PackUIController>("Pack", worlds.panelPackOffer.transform);
        pack.billetes = UI<TextMeshProUGUI>("PackDiamonds", pack.transform);
        pack.powerUps = UI<TextMeshProUGUI>("PackPowerUps", pack.transform);
        pack.energia = UI<TextMeshProUGUI>("PackEnergy", pack.transform);
        pack.precio = UI<TextMeshProUGUI>("PackPrice", pack.transform);
        // Four bag counts, PackBags0 to PackBags3.
        pack.bolsas = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
            pack.bolsas[i] = UI<TextMeshProUGUI>("PackBags" + i, pack.transform);

        // This must come after the seasons screen, because BuildLevels stores worlds as the levels
        // screen's panelMundos.
        LevelSelectUIController lv = BuildLevels(g, cgc, worlds);
        worlds.lvSelector = lv;
        // The same levels object goes to both the seasons controller and the general controller.
        worlds.levels = cgc.levels = lv.gameObject;
        // Back from the weeks: the seasons screen comes back up to date and hides the weeks and this button.
        Button back = cgc.backMundos.AddComponent<Button>();
        // Listeners run in the order they were added, so the seasons screen is active before
        // ActualizarInfo refreshes it.
        back.onClick.AddListener(() => worlds.gameObject.SetActive(true));
        back.onClick.AddListener(worlds.ActualizarInfo);

        // The daily manager is kept for its rewards panel, which the tutorial needs below.
        DailyManager daily = BuildDaily(g);

        // Settings starts inactive and joins Panels, as the levels screen and the locker canvas
        // do.
        SettingsManager settings = UI<SettingsManager>("Settings", g, false);
        Panels.Add(settings.gameObject);
        Anim(UIObject("Window", settings.transform), "ClickEnEstadio", 0.3f);
        settings.cgc = cgc;
        // Both volume sliders move in whole steps up to 100.
        settings.musicSlider = Sld("MusicSlider", settings.transform);
        settings.soundSlider = Sld("SoundSlider", settings.transform);
        settings.muteMusicToggle = UI<Toggle>("MuteMusic", settings.transform);
        settings.muteSoundToggle = UI<Toggle>("MuteSound", settings.transform);
        settings.musicValue = UI<Text>("MusicValue", settings.transform);
        settings.soundValue = UI<Text>("SoundValue", settings.transform);
        settings.versionNumber = UI<Text>("Version", settings.transform);
        settings.fb_on = UIPanel("FacebookOn", settings.transform);
        settings.fb_off = UIPanel("FacebookOff", settings.transform);
        settings.facebookLoginPanel = UIPanel("FacebookLoginPanel", settings.transform);
        settings.conflictWindow = UIPanel("ConflictWindow", settings.transform);
        settings.logOutWarning = UIPanel("LogOutWarning", settings.transform);
        // Option index 0 is Español and index 1 is English; the listener further down calls
        // OnLanguageChanged without passing the index.
        settings.dropdown = UI<TMP_Dropdown>("Language", settings.transform);
        settings.dropdown.captionText = UI<TextMeshProUGUI>("LanguageLabel", settings.dropdown.transform);
        settings.dropdown.options.Add(new TMP_Dropdown.OptionData("Español"));
        settings.dropdown.options.Add(new TMP_Dropdown.OptionData("English"));
        settings.playFabLogin = UI<PlayFabLoginHandler>("PlayFabLogin", settings.transform);
        settings.playFabLogin.titleId = "GK01";
        // The widgets' events, joined in the scene; the panel opens by its button and closes by its own.
        settings.musicSlider.onValueChanged.AddListener(settings.OnMusicSliderChanged);
        settings.soundSlider.onValueChanged.AddListener(settings.OnSoundSliderChanged);
        settings.muteMusicToggle.onValueChanged.AddListener(settings.OnMuteMusicToggleChanged);
        settings.muteSoundToggle.onValueChanged.AddListener(settings.OnMuteSoundToggleChanged);
        settings.dropdown.onValueChanged.AddListener(v => settings.OnLanguageChanged());
        SetActiveButton("SettingsButton", g, settings.gameObject, true);
        UI<Button>("SettingsClose", settings.transform).onClick.AddListener(settings.CloseSettingsWindow);
        // Four fixed titles, each holding a key instead of display text.
        Caption("SettingsTitle", settings.transform, "Settings.Title");
        Caption("MusicCaption", settings.transform, "Settings.Music");
        Caption("SoundCaption", settings.transform, "Settings.Sound");
        Caption("LanguageCaption", settings.transform, "Settings.Language");

        // The rate manager goes into the controller's rm, and its panel is closed by its own
        // button.
        RateManager rate = cgc.rm = Make<RateManager>("RateManager", g);
        rate.rateUs = UIPanel("RateUs", g);
        SetActiveButton("RateUsClose", rate.rateUs.transform, rate.rateUs, false);
        CrossPromotionPanel cross = Make<CrossPromotionPanel>("CrossPromotion", g);
        cross.crossPromoPanel = UIPanel("CrossPromo", g);
        cross.img = UI<Image>("CrossPromoImage", cross.crossPromoPanel.transform);

        // The tutorial hangs from the root canvas, not from GeneralCanvas, and takes references to
        // panels built above.
        HomeTutorialManager tut = Make<HomeTutorialManager>("HomeTutorial", canvas.transform);
        tut.dailyRewardsPanel = daily.dailyRewardsPanel;
        tut.mundosPanel = worlds.transform;
        tut.nivelesPanel = lv.transform;
        tut.levelDetailsPanel = lv.levelDetailsPanel.transform;
        // One hint prefab per step; Step decides which of them fade out.
        tut.dailyRewardsTutorialPrefab = Step(TutorialHomeStep.DAILY_REWARD);
        tut.mundosTutorialPrefab = Step(TutorialHomeStep.WORLD_SELECTION);
        tut.nivelesTutorialPrefab = Step(TutorialHomeStep.LEVEL_SELECTION);
        tut.jugarNivelPrefab = Step(TutorialHomeStep.PLAY_LEVEL);
        tut.primeraBolsaPrefab = Step(TutorialHomeStep.OPEN_BAG_PANEL);
        tut.abrirBolsaTutorialPrefab = Step(TutorialHomeStep.OPEN_BRONZE_BAG);
        tut.abrirVestuarioPrefab = Step(TutorialHomeStep.OPEN_LOCKER_ROOM);
        tut.equipGearPrefab = Step(TutorialHomeStep.EQUIP_GEAR);
        tut.saveGearPrefab = Step(TutorialHomeStep.SAVE_GEAR);
        tut.powerUpsTutorialPrefab = Step(TutorialHomeStep.ACTIVATE_POWERUP);
        tut.puntosParadaPrefab = Step(TutorialHomeStep.CLICK_STATS);
        tut.tutorialVestuario = UIPanel("TutorialVestuario", g);
        // Nine step images start white with alpha 0, so they are fully transparent.
        tut.pasos = new Image[9];
        for (int i = 0; i < tut.pasos.Length; i++)
        {
            tut.pasos[i] = UI<Image>("Paso" + i, tut.tutorialVestuario.transform);
            tut.pasos[i].color = new Color(1, 1, 1, 0);
        }
        tut.bocadillo = UI<TextMeshProUGUI>("Bocadillo", tut.tutorialVestuario.transform);
        // Six keys, Tutorial.Locker0 to Tutorial.Locker5.
        tut.stringPasos = new string[6];
        for (int i = 0; i < 6; i++)
            tut.stringPasos[i] = "Tutorial.Locker" + i;

        // The shop comes before the locker room, and both come before the tutorial lines below,
        // which look for what these builders add.
        HomeShop.Build(cgc, canvas.transform);
        HomeLocker.Build(cgc, canvas.transform);
        // The bag and locker-room steps point into the shop's bag panel and the locker room.
        tut.abrirBolsaPanel = canvas.GetComponentInChildren<PanelAbrirBolsas>(true)?.transform;
        // The tutorial panel moves into the locker canvas only when that canvas exists.
        if (cgc.vestuarioCanvas != null)
        {
            tut.vestuarioCanvas = cgc.vestuarioCanvas.transform;
            // worldPositionStays false keeps the panel's local layout inside its new parent.
            tut.tutorialVestuario.transform.SetParent(tut.vestuarioCanvas, false);
        }
        // Wire runs last so it sees every root object, including the parentless keeper model from
        // HomeLocker.
        Wire(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
    }

    /// <summary>
    /// Builds the inactive weeks screen: team art, five day tiles sharing one selection graphic,
    /// and the level details panel with its power-ups and star bar.
    /// </summary>
    private static LevelSelectUIController BuildLevels(Transform g, CanvasGeneralController cgc, WorldUIController worlds)
    {
        LevelSelectUIController lv = UI<LevelSelectUIController>("Levels", g, false);
        Panels.Add(lv.gameObject);
        // One kit texture and one badge per team of the locker room's dropdown.
        TeamIcons icons = lv.gameObject.AddComponent<TeamIcons>();
        // Sized by HomeLocker.Teams, so team i of the locker dropdown maps to teamIcons[i] and
        // equipaciones[i]; for example team 5 uses TeamIcon5 and Equipacion5.
        icons.teamIcons = new Sprite[HomeLocker.Teams];
        lv.equipaciones = new Texture[HomeLocker.Teams];
        for (int i = 0; i < HomeLocker.Teams; i++)
        {
            icons.teamIcons[i] = Asset<Sprite>("TeamIcon" + i);
            lv.equipaciones[i] = Asset<Texture>("Equipacion" + i);
        }
        // WeekSwipe is given the screen it swipes.
        lv.gameObject.AddComponent<WeekSwipe>().levelSelect = lv;
        lv.canvasGeneralController = cgc;
        lv.panelMundos = worlds.gameObject;
        // The week's tiles appear with this clip whenever the week view opens or changes.
        GameObject week = UIObject("Entrenamiento", lv.transform);
        lv.entrenamientoAppearAnim = Anim(week, "EntrenamientoAppear", 0.3f, true);
        lv.SemanaText = UI<Text>("Week", lv.transform);
        lv.forwardButton = UI<Button>("NextWeek", lv.transform);
        lv.backwardButton = UI<Button>("PreviousWeek", lv.transform);
        // One selection graphic moves between the tiles; the unlock lights fly inside its parent.
        lv.graficoSeleccion = UIObject("Seleccion", UIObject("SeleccionLayer", week.transform).transform);
        Anim(lv.graficoSeleccion, "Seleccion", 0.2f);
        lv.lucecica = Flier("Lucecica");
        // The two materials and the glove prefab are made once and shared by all five tiles.
        Material grey = Mat("Grey"), normal = Mat("Default");
        GameObject glove = Flier("FlyingGlove");
        lv.weekLevels = new LevelSelectorUI[5];
        for (int i = 0; i < 5; i++)
        {
            // Tiles Day1 to Day5 go into weekLevels[0] to weekLevels[4], and each gets a Button
            // and an Image on itself.
            LevelSelectorUI t = lv.weekLevels[i] = UI<LevelSelectorUI>("Day" + (i + 1), week.transform);
            t.gameObject.AddComponent<Button>();
            t.gameObject.AddComponent<Image>();
            t.bolsa = UIObject("Bag", t.transform);
            t.jornadaNumber = UI<Text>("DayNumber", t.transform);
            t.icono = UI<Image>("Icon", t.transform);
            t.starsReqMatch = UI<Text>("StarsRequired", t.transform);
            t.guante = UI<Image>("Glove", t.transform);
            t.referenciaSeleccion = UIObject("SeleccionRef", t.transform).transform;
            // Each tile's selection marker pulses with its own clip.
            Anim(t.referenciaSeleccion.gameObject, "Pulse", 0.2f);
            t.greyMaterial = grey;
            t.defaultMat = normal;
            // Every tile points at the same selection graphic and the same appear animation.
            t.seleccionTest = lv.graficoSeleccion;
            t.guanteObject = glove;
            t.aparicionWeekLevelsAnim = lv.entrenamientoAppearAnim;
        }

        GameObject details = lv.levelDetailsPanel = UIPanel("LevelDetails", lv.transform);
        Transform d = UIObject("Content", details.transform).transform;
        // The details content closes with ClickEnEstadio, the same clip name the stadium buttons
        // use.
        lv.levelDetailsCloseAnim = Anim(d.gameObject, "ClickEnEstadio", 0.3f);
        lv.level = UI<TextMeshProUGUI>("LevelTitle", d);
        lv.reward1 = UI<Text>("Gold1", d);
        lv.reward2 = UI<Text>("Gold2", d);
        lv.reward3 = UI<Text>("Gold3", d);
        lv.velMedia = UI<Text>("Speed", d);
        lv.cancelLevelDetails = UI<Button>("Cancel", d);
        lv.playButton = UI<RectTransform>("Play", d);
        lv.playButton.gameObject.AddComponent<Button>();
        lv.panelPowerUps = UIPanel("PowerUps", d);
        lv.panelInfoPartido = UIPanel("MatchInfo", d);
        lv.cantidadPowerUps = new Text[4];
        lv.botonesPowerUps = new Button[4];
        // The power-up order fixes the index in both arrays, so index 2 is the PorDos button and
        // its PorDosCount text.
        string[] powerUps = { "Premonicion", "Quesito", "PorDos", "Escarcha" };
        for (int i = 0; i < 4; i++)
        {
            lv.botonesPowerUps[i] = UI<Button>(powerUps[i], lv.panelPowerUps.transform);
            lv.cantidadPowerUps[i] = UI<Text>(powerUps[i] + "Count", lv.botonesPowerUps[i].transform);
        }
        // Only Quesito and PorDos get idle animations.
        lv.quesitoIdle = Anim(UIObject("QuesitoIdle", lv.panelPowerUps.transform), "Idle", 0.5f);
        lv.porDosIdle = Anim(UIObject("PorDosIdle", lv.panelPowerUps.transform), "Idle", 0.5f);
        lv.req1 = UI<Text>("Stars1", d);
        lv.req2 = UI<Text>("Stars2", d);
        lv.req3 = UI<Text>("Stars3", d);
        // Fill sits two levels down, inside Bar, which is inside the StarsBar panel.
        lv.barraFill = UI<Image>("Fill", UIObject("Bar", UIPanel("StarsBar", d).transform).transform);
        lv.aguja = UI<RectTransform>("Needle", d);
        lv.aguja.gameObject.AddComponent<AnimacionAgujaVelMedia>();
        lv.iconoMiEquipacion = UI<Image>("OwnTeam", lv.panelInfoPartido.transform);
        lv.iconoEquipacionRival = UI<Image>("RivalTeam", lv.panelInfoPartido.transform);
        // The rival and own-team materials come from Shader.Find through this file's Mat.
        lv.materialContrincante = Mat("Rival");
        lv.materialEquipo = Mat("Team");
        // The no-stars panel has a text and a close button that deactivates it.
        lv.sinEstrellasPanel = UIPanel("NoStars", lv.transform);
        UI<Text>("NoStarsText", lv.sinEstrellasPanel.transform);
        SetActiveButton("NoStarsClose", lv.sinEstrellasPanel.transform, lv.sinEstrellasPanel, false);
        return lv;
    }

    /// <summary>
    /// Builds the daily rewards and missions panels. Only the two panel roots, the seven day
    /// buttons, the particles, the warning panels and the sprites are handed to the manager;
    /// everything else is built by name underneath.
    /// </summary>
    private static DailyManager BuildDaily(Transform g)
    {
        DailyManager daily = Make<DailyManager>("DailyManager", g);
        // The rewards panel stored here is the inner DailyRewards object, not its background
        // panel.
        Transform rewards = daily.dailyRewardsPanel = UIObject("DailyRewards", UIPanel("DailyRewardsBg", g).transform).transform;
        Anim(rewards.gameObject, "Disappear", 0.3f);
        Transform days = UIObject("Days", rewards).transform;
        UI<Text>("Title", rewards);
        UI<Button>("Close", rewards);
        daily.dailyRewardsButtons = new Button[7];
        // Seven days, DailyDay1 to DailyDay7, each with a gift, a day label and a Claimed panel
        // named by its day number.
        for (int i = 0; i < 7; i++)
        {
            Button b = daily.dailyRewardsButtons[i] = UI<Button>("DailyDay" + (i + 1), days);
            GameObject gift = UIObject("Gift", b.transform);
            Anim(gift, "Idle", 0.5f);
            UIObject("Glow", gift.transform);
            UI<Image>("GiftIcon", gift.transform);
            UI<Text>("GiftAmount", gift.transform);
            UI<Text>("DayLabel", b.transform);
            UIPanel("Claimed" + (i + 1), b.transform);
        }
        daily.particulaDailyReward = UI<ParticleSystem>("DailyParticles", rewards);
        // Plays once, as a 0.5 second burst.
        daily.particulaDailyReward.loop = false;
        daily.particulaDailyReward.duration = 0.5f;

        Transform missions = daily.dailyMissionsPanel = UIObject("DailyMissions", UIPanel("DailyMissionsBg", g).transform).transform;
        Anim(missions.gameObject, "Disappear", 0.3f);
        // Two mission slots, Slot0 and Slot1, each with a mission face and an inactive Countdown
        // face.
        for (int i = 0; i < 2; i++)
        {
            Transform slot = UIObject("Slot" + i, missions).transform;
            Transform face = UIObject("Mission", slot).transform;
            UI<Text>("MissionTitle", face);
            UI<Text>("MissionProgress", face);
            Animation claim = Anim(UI<Button>("Claim", face).gameObject, "Idle", 0.5f);
            // The claim button keeps Idle as its default clip and gets a second clip,
            // Botones_Click, under that name.
            claim.AddClip(new AnimationClip("Botones_Click", 0.2f), "Botones_Click");
            UI<Image>("MissionIcon", face);
            UI<Button>("Swap", face);
            Transform reward = UIObject("Reward", face).transform;
            UI<TextMeshProUGUI>("RewardAmount", reward);
            UI<Image>("RewardIcon", reward);
            Transform wait = UIObject("Countdown", slot, false).transform;
            UIObject("BuyMission", wait);
            UI<Text>("NextMission", wait);
        }
        daily.missionWarning = UIPanel("MissionWarning", g);
        daily.irTienda = UIPanel("IrTienda", g);
        SetActiveButton("IrTiendaClose", daily.irTienda.transform, daily.irTienda, false);
        // Mission icons are ordered saves, stars, bags; reward sprites are ordered coins, energy,
        // power-up.
        daily.iconosMisiones = new[] { Asset<Sprite>("MissionSaves"), Asset<Sprite>("MissionStars"), Asset<Sprite>("MissionBags") };
        daily.recompensaSprites = new[] { Asset<Sprite>("RewardCoins"), Asset<Sprite>("RewardEnergy"), Asset<Sprite>("RewardPowerUp") };
        return daily;
    }

    // A fixed caption: its text is its localization key, which AutoLocalizingText swaps for the language's string.
    private static void Caption(string name, Transform parent, string key)
    {
        Text text = UI<Text>(name, parent);
        text.text = key;
        text.gameObject.AddComponent<AutoLocalizingText>();
    }

    private static Animation Anim(GameObject go, string clip, float length, bool auto = false)
    {
        // Gives the object an Animation whose default clip has the given name and length; it plays
        // automatically only when auto is true.
        Animation a = go.AddComponent<Animation>();
        a.clip = new AnimationClip(clip, length);
        a.playAutomatically = auto;
        return a;
    }

    // The top and side bars: "Close" hides them, "Reset" brings them back.
    private static Animator Bars(GameObject go)
    {
        // Sets up the states Idle, Close and Reset. Close and Reset each get a transition of their
        // own name, Idle gets none, and only Close is given a length of 0.5 seconds.
        RuntimeAnimatorController ctl = new RuntimeAnimatorController();
        ctl.AddState("Idle", new AnimationClip("Idle"));
        ctl.AddState("Close", new AnimationClip("Close", 0.5f));
        ctl.AddState("Reset", new AnimationClip("Reset"));
        ctl.AddTransition("Close", "Close");
        ctl.AddTransition("Reset", "Reset");
        Animator animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = ctl;
        return animator;
    }

    private static Material Mat(string name)
    {
        // Unlike HomeLocker's Mat, this one looks the shader up by name; Shader.Find returns null
        // when no shader has that name.
        return new Material(Shader.Find(name));
    }

    private static Slider Sld(string name, Transform parent)
    {
        // The value runs up to 100 in whole steps.
        Slider s = UI<Slider>(name, parent);
        s.maxValue = 100;
        s.wholeNumbers = true;
        return s;
    }

    // A prefab that flies to a destination (MoveObjectTo); the second type goes on child 0.
    private static GameObject Flier(string name, Type root = null, Type child = null)
    {
        return Engine.Prefab(() =>
        {
            GameObject go = UIObject(name, null);
            // Every flier moves at speed 2; the Amount child exists only when a child type is
            // given.
            go.AddComponent<MoveObjectTo>().speed = 2;
            if (root != null) go.AddComponent(root);
            if (child != null) UIObject("Amount", go.transform).AddComponent(child);
            return go;
        });
    }

    // A tutorial hint prefab that waits for its step and fades out with "ClickEnEstadio".
    private static GameObject Step(TutorialHomeStep step)
    {
        return Engine.Prefab(() =>
        {
            // The object is named after the step, for example TutorialOPEN_LOCKER_ROOM.
            GameObject go = UIObject("Tutorial" + step, null);
            TutorialHomeStepSubscriber s = go.AddComponent<TutorialHomeStepSubscriber>();
            s.tutorialStep = step;
            // OPEN_BRONZE_BAG and OPEN_LOCKER_ROOM get an empty fade list and no clip; every other
            // step fades with a 0.2 second ClickEnEstadio.
            s.fadeOutAnims = step == TutorialHomeStep.OPEN_BRONZE_BAG || step == TutorialHomeStep.OPEN_LOCKER_ROOM ? new Animation[0] : new[] { Anim(go, "ClickEnEstadio", 0.2f) };
            return go;
        });
    }
}
