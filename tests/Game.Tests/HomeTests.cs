/*
 * Drives the game's Home scene through GameRun's text commands and asserts on the screen dump that
 * "show" returns, where panels appear as "panel: Name" lines and labels as "text: Name: value"
 * lines. Each test first builds a player, either with GameRun.StartInHome and a setup callback or
 * by saving and reloading data. It then clicks handlers by their type and method names, lets
 * frames or seconds pass, and reads the dump or the live components found with Find. Tests that go
 * online or change the current culture undo that in a finally block, so the tests that run after
 * them start from the default state.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Runs single frames until the condition holds or the budget of frames is spent. The condition
    /// is checked before each frame, so nothing runs if it already holds. Running out of frames is
    /// not an error here; the caller's next assertion is what fails.
    /// </summary>
    private static void Paced(int frames, Func<bool> until)
    {
        for (int i = 0; i < frames && !until(); i++)
            GameRun.Do("frames 1");
    }

    // Opens the weeks of season 1, where the level tiles are.
    private static void OpenWeeks()
    {
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1");
    }

    /// <summary>
    /// Returns the first active object of the type in the loaded scenes, or null if there is none,
    /// so it has to be called after the scene that holds the object is up.
    /// </summary>
    private static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    [Fact]
    public void AGuestLoginOfAKnownPlayerReachesHomeWithTheSavedProgress()
    {
        // Online mode is switched on before the game starts, and the finally block switches it off
        // even when an assertion throws.
        GameRun.Online();
        try
        {
            // The first start only creates a player to give progress to. The third argument of
            // SetLevelStar is the star count, which the later "Stars: 2 / 60" line reflects.
            // Saving and then starting again from GameRun.DataPath makes that player a known one
            // whose progress is read back from disk.
            GameRun.Start();
            GameManager.Instance.player.SetLevelStar(0, 1, 2);
            GameManager.Instance.SaveData();
            GameRun.Start(GameRun.DataPath);
            // GDPR must be accepted before the login options appear. Paced then waits up to 150
            // frames for them, because clicking LogAsGuest earlier would find no panel.
            GameRun.Do("click GameInitializer.AcceptGDPR");
            Paced(150, () => GameRun.Do("show").Contains("panel: LoginOptions"));
            GameRun.Do("click GameInitializer.LogAsGuest");
            // Reaching Home after a guest login takes an uncertain number of frames, so up to 300
            // are allowed, and the assertion on the next line reports a timeout.
            Paced(300, () => SceneManager.GetActiveScene().name == "Home");
            Assert.Equal("Home", SceneManager.GetActiveScene().name);
            Assert.Contains("text: Stars: 2 / 60", GameRun.Do("wait 2", "show"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            GameRun.Offline();
        }
    }

    [Fact]
    public void SeasonsScreenShowsStarsAndOpensTheWeeksOfAnUnlockedSeason()
    {
        // The setup callback gives two stars in world 4, level 1 before Home is built. The dump
        // then holds both totals, 6 and 2 out of 60, along with the Season 2 name.
        GameRun.StartInHome(p => p.SetLevelStar(4, 1, 2));
        string screen = GameRun.Do("show");
        Assert.Contains("text: Stars: 6 / 60", screen);
        Assert.Contains("text: Stars: 2 / 60", screen);
        Assert.Contains("text: SeasonName: Season 2", screen);
        WorldUIController worlds = Find<WorldUIController>();
        // Season buttons are indexed from 0, so with these stars the second season can be opened
        // and the third cannot.
        Assert.True(worlds.WorldsButtons[1].interactable);
        Assert.False(worlds.WorldsButtons[2].interactable);

        // Opening season 1 swaps the season view for the Levels panel, which is why SeasonName is
        // gone and the week and matchday labels are shown.
        screen = GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1", "show");
        Assert.Contains("panel: Levels", screen);
        Assert.DoesNotContain("text: SeasonName", screen);
        Assert.Contains("text: Week: Week 1", screen);
        Assert.Contains("text: DayNumber: Matchday 3", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WeekViewDrawsStarsHidesLockedDaysAndMovesBetweenWeeksAndSeasons()
    {
        GameRun.StartInHome();
        OpenWeeks();
        LevelSelectUIController lv = Find<LevelSelectUIController>();
        // weekLevels is indexed by day within the week. Day 0 is played and shows its guante, day
        // 2 can be played but has none yet, and day 3 is locked.
        Assert.True(lv.weekLevels[0].guante.gameObject.activeSelf);
        Assert.True(lv.weekLevels[2].GetComponent<Button>().interactable);
        Assert.False(lv.weekLevels[2].guante.gameObject.activeSelf);
        Assert.False(lv.weekLevels[3].GetComponent<Button>().interactable);
        Assert.Equal("6/4", lv.weekLevels[4].starsReqMatch.text);
        Assert.True(lv.forwardButton.interactable);

        // From Week 1, OnChangeSemanaClick moves to Week 2. The hard variant goes 2 to 4, then 4
        // to 5, and back from 5 to 4 when passed false. Each step is read from the dump it
        // returns.
        Assert.Contains("Week: Week 2", GameRun.Do("click LevelSelectUIController.OnChangeSemanaClick true", "show"));
        Assert.Contains("Week: Week 4", GameRun.Do("click LevelSelectUIController.OnChangeSemanaHardClick true", "show"));
        Assert.Contains("Week: Week 5", GameRun.Do("click LevelSelectUIController.OnChangeSemanaHardClick true", "show"));
        Assert.Contains("Week: Week 4", GameRun.Do("click LevelSelectUIController.OnChangeSemanaHardClick false", "show"));
        // A swipe to the left is the next week, within the season.
        Input.SimulateSwipe(new Vector3(800, 900), new Vector3(100, 900));
        // "frames 4" gives the simulated swipe time to be handled. From Week 4, the last week of
        // the season, a left swipe leaves the week unchanged, while a right swipe goes back to
        // Week 3.
        Assert.Contains("Week: Week 4", GameRun.Do("frames 4", "show"));
        Input.SimulateSwipe(new Vector3(100, 900), new Vector3(800, 900));
        Assert.Contains("Week: Week 3", GameRun.Do("frames 4", "show"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelDetailsShowTheTrainingGaugeTheMatchKitsOrTheMissingStars()
    {
        GameRun.StartInHome();
        OpenWeeks();
        LevelSelectUIController lv = Find<LevelSelectUIController>();
        // Level 2 is a training level, so its details show the gold, stars and speed rows, the
        // PowerUps panel and the speed gauge on aguja.
        string screen = GameRun.Do("click LevelSelectUIController.LoadLevelInfo 2", "show");
        Assert.Contains("panel: LevelDetails", screen);
        Assert.Contains("text: LevelTitle: Level 2", screen);
        Assert.Contains("text: Gold3: 50", screen);
        Assert.Contains("text: Stars2: 120", screen);
        Assert.Contains("text: Speed: 2 s.", screen);
        Assert.Contains("panel: PowerUps", screen);
        Assert.Equal(122, lv.aguja.GetComponent<AnimacionAgujaVelMedia>().rangeMin);

        // Level 5 is a match, so MatchInfo appears in place of the gauge. The rival kit is read
        // back by finding the material's main texture in equipaciones, and it must differ from the
        // player's own kit and match the rival icon.
        screen = GameRun.Do("click LevelSelectUIController.LoadLevelInfo 5", "show");
        Assert.Contains("panel: MatchInfo", screen);
        Assert.Contains("text: Speed: 60", screen);
        int rival = Array.IndexOf(lv.equipaciones, lv.materialContrincante.GetTexture("_MainTex"));
        Assert.NotEqual((int)GameManager.Instance.player.GetEquipacionEquipo(), rival);
        Assert.Same(lv.GetComponent<TeamIcons>().teamIcons[rival], lv.iconoEquipacionRival.sprite);

        // Level 10 can't be played yet, and the text names the 13 stars it needs.
        screen = GameRun.Do("click LevelSelectUIController.LoadLevelInfo 10", "show");
        Assert.Contains("text: NoStarsText: You need 13 stars to play this level.", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PowerUpsAreTakenFromTheInventoryAndGivenBackWhenTurnedOff()
    {
        // Two units of power-up 0 are stocked. Turning it on takes one, leaving 1 in the
        // inventory, and the shown count is the one now on.
        PlayerData p = GameRun.StartInHome(q => q.GetInventory().SetPowerUp(0, 2));
        OpenWeeks();
        GameRun.Do("click LevelSelectUIController.LoadLevelInfo 2");
        Assert.Contains("text: PremonicionCount: 1", GameRun.Do("click LevelSelectUIController.OnPremonicionClick", "show"));
        Assert.Equal(1, (int)p.GetInventory().GetPowerUp(0));
        // While power-up 0 is on, the button at index 1 is not interactable.
        Assert.False(Find<LevelSelectUIController>().botonesPowerUps[1].interactable);

        // A second click turns it off and returns the unit, bringing the count back to 2.
        GameRun.Do("click LevelSelectUIController.OnPremonicionClick");
        Assert.Equal(2, (int)p.GetInventory().GetPowerUp(0));
        // Cancelling gives back every power-up still on.
        GameRun.Do("click LevelSelectUIController.OnPremonicionClick", "click LevelSelectUIController.CancelLevelSelect", "wait 1");
        Assert.Equal(2, (int)p.GetInventory().GetPowerUp(0));
        Assert.False(Find<LevelSelectUIController>().levelDetailsPanel.activeSelf);
    }

    [Fact]
    public void PlaySpendsEnergyAndLoadsTheSceneOfTheLevelType()
    {
        GameRun.Online();
        try
        {
            // One unit of power-up 3 is stocked so that OnEscarchaClick has something to turn on
            // before LoadSelectedLevel runs.
            PlayerData p = GameRun.StartInHome(q => q.GetInventory().SetPowerUp(3, 1));
            OpenWeeks();
            GameRun.Do("click LevelSelectUIController.LoadLevelInfo 2", "click LevelSelectUIController.OnEscarchaClick",
                "click LevelSelectUIController.LoadSelectedLevel");
            // Playing leaves 4 energy, records level 2 as current with escarcha in use, and clears
            // the flag that would reopen the worlds screen.
            Assert.Equal(4, p.GetEnergy().GetEnergy());
            Assert.Equal(2, GameManager.Instance.currentLevel);
            Assert.True(GameManager.Instance.GetUseEscarcha());
            Assert.False(GameManager.Instance.GetShowWorldsScreen());
            // The scene change is waited for by name, so the scene that finally loads can be
            // checked: GameplayDayTraining for this training level.
            Paced(150, () => SceneManager.GetActiveScene().name != "Home");
            Assert.Equal("GameplayDayTraining", SceneManager.GetActiveScene().name);
        }
        finally
        {
            GameRun.Offline();
        }
    }

    [Fact]
    public void WithNoEnergyPlayOpensTheShopOnEnergyWithANotice()
    {
        // With zero energy, LoadSelectedLevel doesn't leave Home. It shows the notice and opens
        // the shop on section 1, and it closes both the level details and the level select.
        GameRun.StartInHome(p => p.GetEnergy().SetEnergy(0));
        OpenWeeks();
        LevelSelectUIController lv = Find<LevelSelectUIController>();
        string screen = GameRun.Do("click LevelSelectUIController.LoadLevelInfo 2", "click LevelSelectUIController.LoadSelectedLevel", "wait 2", "show");
        Assert.Contains("You have no energy left.", screen);
        CanvasGeneralController cgc = Find<CanvasGeneralController>();
        Assert.True(cgc.tienda.activeSelf);
        Assert.True(cgc.seccionesTienda[1].activeSelf);
        Assert.False(cgc.seccionesTienda[0].activeSelf);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.False(lv.levelDetailsPanel.activeSelf);
        Assert.False(lv.gameObject.activeSelf);
    }

    [Fact]
    public void TopBarShowsEnergyAndItsRechargeAndFollowsTheCurrency()
    {
        // A new day: the daily reward of day 2 (10 diamonds) is waiting.
        GameRun.StartInHome(p => { p.GetEnergy().SetEnergy(3); p.SetLastDate(DateTime.UtcNow.AddHours(-30)); p.SetActualReward(0); });
        // Because the last date is 30 hours back, a new day has started, as the comment above
        // says. Energy 3 is below full, so FullEnergy is hidden.
        string screen = GameRun.Do("show");
        Assert.Contains("text: Energy: 3", screen);
        Assert.DoesNotContain("panel: FullEnergy", screen);
        screen = GameRun.Do("click TopBarControl.CheckInfoVidas", "show");
        Assert.Contains("panel: InfoVidas", screen);
        // The regular expression accepts 19 or 20 minutes left, which allows for the time already
        // elapsed before the dump is taken.
        Assert.Matches("text: InfoVidasText: 00:(19|20):", screen);

        // Waiting 1202 seconds covers just over 20 minutes, so the one pending unit recharges and
        // the shown energy goes from 3 to 4.
        Assert.Contains("text: Energy: 4", GameRun.Do("wait 1202", "show"));
        // Coins are formatted with thousands separators. Index 1 of the daily reward is day 2,
        // whose 10 diamonds bring the shown total to 500,010.
        Assert.Contains("text: Coins: 500,000", GameRun.Do("click TopBarControl.DalnerixSoyRico", "show"));
        Assert.Contains("text: Diamonds: 500,010", GameRun.Do("click DailyManager.GiveDailyReward 1", "wait 2", "show"));
    }

    [Fact]
    public void BottomBarShowsUnopenedBagsAndNewGear()
    {
        // One bag and one piece of new gear are added before Home is built, so the bottom bar
        // starts with a count of 1 and the new-gear mark.
        PlayerData p = GameRun.StartInHome(q => { q.GetInventory().AddBag(1); q.GetNewEquipations().Add(new NewEquipation(0, 0, 0)); });
        string screen = GameRun.Do("show");
        Assert.Contains("text: BagCount: 1", screen);
        Assert.Contains("panel: NewGearMark", screen);
        // These changes are made after Home is up, and a single frame is enough for the bar to
        // show 2 bags and drop the mark.
        p.GetInventory().AddBag(0);
        p.RemoveNewEquipation(0, 0, 0);
        screen = GameRun.Do("frames 1", "show");
        Assert.Contains("text: BagCount: 2", screen);
        Assert.DoesNotContain("panel: NewGearMark", screen);
    }

    [Fact]
    public void ANewDayOpensTheDailyRewardWhichPaysOnceAndIsSaved()
    {
        // The last date is 30 hours back with reward index 2, so starting Home moves the streak on
        // to index 3. That makes button 3 the only one that can be claimed and opens the rewards
        // panel.
        PlayerData p = GameRun.StartInHome(q => { q.SetLastDate(DateTime.UtcNow.AddHours(-30)); q.SetActualReward(2); });
        Assert.Equal(3, (int)p.GetActualReward());
        Assert.Contains("panel: DailyRewardsBg", GameRun.Do("show"));
        DailyManager daily = Find<DailyManager>();
        Assert.True(daily.dailyRewardsButtons[3].interactable);
        Assert.False(daily.dailyRewardsButtons[2].interactable);

        // Claiming index 3 pays 250 coins. It closes the panel and disables the button, so the
        // reward can't be claimed twice.
        string screen = GameRun.Do("click DailyManager.GiveDailyReward 3", "wait 2", "show");
        Assert.Equal(250, (int)p.GetCoins());
        Assert.Contains("text: Coins: 250", screen);
        Assert.DoesNotContain("panel: DailyRewardsBg", screen);
        Assert.False(daily.dailyRewardsButtons[3].interactable);

        // Reloading from GameRun.DataPath shows the claim was saved. Loading Home again then opens
        // no rewards panel.
        GameRun.Start(GameRun.DataPath);
        Assert.True(GameManager.Instance.player.GetGotDailyReward());
        SceneManager.LoadScene("Home");
        Assert.DoesNotContain("panel: DailyRewardsBg", GameRun.Do("frames 3", "show"));
    }

    [Fact]
    public void TheStreakRestartsAfterAGapAndTheSeventhDayGivesABag()
    {
        // A three-day gap resets the streak from 4 to 0 and also leaves the daily missions full.
        PlayerData p = GameRun.StartInHome(q => { q.SetLastDate(DateTime.UtcNow.AddDays(-3)); q.SetActualReward(4); });
        Assert.Equal(0, (int)p.GetActualReward());
        Assert.True(p.GetDailyMissions().IsFull());

        // One day after index 5 the streak is at 6, the seventh day, whose reward is a bag of type
        // 0 that the bottom bar counts. After "wait 3" its animation flag is clear.
        p = GameRun.StartInHome(q => { q.SetLastDate(DateTime.UtcNow.AddDays(-1)); q.SetActualReward(5); });
        string screen = GameRun.Do("click DailyManager.GiveDailyReward 6", "wait 3", "show");
        Assert.Equal(1, (int)p.GetInventory().GetBags(0));
        Assert.Contains("text: BagCount: 1", screen);
        Assert.False(BotBarControl.animationPlaying);
    }

    [Fact]
    public void DailyMissionsAreClaimedChangedOnceAndBoughtWithDiamonds()
    {
        // The callback fills the missions and gives 7 diamonds. It then fires the game's own
        // events: 30 good saves, a six-star result and two opened bags. This gives the first
        // mission enough progress to be complete, which is shown by the MissionWarning panel and
        // the total/total progress line.
        PlayerData p = GameRun.StartInHome(q =>
        {
            q.GetDailyMissions().AddMissionsUntilFull();
            q.AddDiamonds(7);
            for (int i = 0; i < 30; i++)
                PointsManager.onParada(PARADA.GOOD);
            LevelManager.onCalculateStars(6);
            AbrirBolsa.onOpenBag();
            AbrirBolsa.onOpenBag();
        });
        string screen = GameRun.Do("click DailyManager.AbrirMissionPanel", "wait 1", "show");
        Assert.Contains("panel: DailyMissionsBg", screen);
        Assert.Contains("panel: MissionWarning", screen);
        Missions first = p.GetDailyMissions().GetMissions()[0];
        Assert.Contains("text: MissionProgress: " + first.GetNumeroTotal() + " / " + first.GetNumeroTotal(), screen);

        // What the mission pays, read where it lands.
        Func<int> balance = first.GetTipoRecompensa() == REWARD_TYPE.COINS ? () => (int)p.GetCoins()
            : first.GetTipoRecompensa() == REWARD_TYPE.ENERGY ? () => p.GetEnergy().GetEnergy()
            : () => (int)p.GetInventory().GetPowerUp((int)typeof(Missions).GetField("_powerUp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(first));
        // balance reads the amount where the first mission's reward lands: coins, energy, or the
        // power-up stock whose index is read through reflection from the private _powerUp field.
        // The claim must raise it by exactly GetCantidad.
        int before = balance();
        screen = GameRun.Do("click DailyManager.GiveMissionReward 0", "wait 1", "show");
        Assert.Equal(before + first.GetCantidad(), balance());
        Assert.Single(p.GetDailyMissions().GetMissions());
        Assert.Matches("text: NextMission: New mission in \\d+ h", screen);

        MISSIONS_TYPE kept = p.GetDailyMissions().GetMissions()[0].GetTipo();
        // After the claim one mission is left. ChangeMission replaces its type, and changing is
        // then turned off, including the change button found by its child path in the mission
        // panel.
        GameRun.Do("click DailyManager.ChangeMission 1", "wait 1");
        Assert.NotEqual(kept, p.GetDailyMissions().GetMissions()[0].GetTipo());
        Assert.False(p.GetDailyMissions().GetCanChangeMission());
        Assert.False(Find<DailyManager>().dailyMissionsPanel.GetChild(0).GetChild(0).GetChild(4).GetComponent<Button>().interactable);

        // Buying a mission refills the list and spends 5 diamonds, taking the 7 down to 2. Once a
        // mission is removed, the next purchase can't be afforded, so the IrTienda panel opens.
        GameRun.Do("click DailyManager.AddMisionWithBills 0");
        Assert.True(p.GetDailyMissions().IsFull());
        Assert.Equal(2, (int)p.GetDiamonds());
        Assert.DoesNotContain("panel: IrTienda", GameRun.Do("show"));
        p.GetDailyMissions().GetMissions().RemoveAt(0);
        Assert.Contains("panel: IrTienda", GameRun.Do("click DailyManager.AddMisionWithBills 0", "show"));
    }

    [Fact]
    public void SettingsReachMusicAndSoundAndSwitchLanguageFacebookAndLinks()
    {
        GameRun.StartInHome();
        // The settings manager is looked up with inactive objects included, because it is still
        // inactive before the panel opens.
        SettingsManager settings = Find<CanvasGeneralController>().generalCanvas.GetComponentInChildren<SettingsManager>(true);
        // After the music's fade in on entering Home.
        string screen = GameRun.Do("press SettingsButton", "wait 1", "show");
        Assert.Contains("text: Version: " + Application.version, screen);
        Assert.Contains("text: LanguageLabel: English", screen);
        Assert.Contains("text: SettingsTitle: Settings", screen);
        Assert.Contains("panel: FacebookOff", screen);

        AudioSource music = MusicSource.Instance.GetComponent<AudioSource>();
        // The music volume is first set at slider 100 to have a reference. Slider 30 must then
        // give 0.3 of that volume, compared to 3 decimals.
        GameRun.Do("click SettingsManager.OnMusicSliderChanged 100");
        float full = music.volume;
        GameRun.Do("click SettingsManager.OnMusicSliderChanged 30", "click SettingsManager.OnMuteSoundToggleChanged true");
        Assert.Equal(full * 0.3f, music.volume, 3);
        // Muting sound mutes the SFX source but leaves the music source alone.
        Assert.True(Find<SFX>().GetComponent<AudioSource>().mute);
        Assert.False(music.mute);

        // FacebookButton opens the login panel while logged out and the log-out warning while
        // logged in. The test goes through both states and confirms the log-out.
        screen = GameRun.Do("click SettingsManager.FacebookButton", "show");
        Assert.Contains("panel: FacebookLoginPanel", screen);
        screen = GameRun.Do("click SettingsManager.FacebookLogin", "wait 2", "show");
        Assert.Contains("panel: FacebookOn", screen);
        Assert.Contains("panel: FacebookGift", screen);
        Assert.Contains("panel: LogOutWarning", GameRun.Do("click SettingsManager.FacebookButton", "show"));
        Assert.Contains("panel: FacebookOff", GameRun.Do("click SettingsManager.LogOutConfirmed", "show"));

        // SendEmail and RateUs are checked through the OpenURL line that GameRun.Do prints, not by
        // opening anything.
        Assert.Contains("OpenURL: mailto:support@studio.example?subject=Support%3A%20Hero%21%20Save%20Goalkeeper%202019&body=Tell%20us%20what%20happened%3A%0A%0A%0A___",
            GameRun.Do("click SettingsManager.SendEmail"));
        Assert.Contains("OpenURL: market://details?id=com.example.goalkeeper", GameRun.Do("click SettingsManager.RateUs"));

        // Español translates the panel's captions and the scene's texts at once, and is kept.
        screen = GameRun.Do("pick Language Español", "show");
        Assert.Contains("text: SettingsTitle: Ajustes", screen);
        Assert.Contains("text: SeasonName: Temporada 1", screen);
        GameRun.Do("press SettingsClose", "wait 1");
        // Closing the panel deactivates the settings object. The data is saved so that the restart
        // from GameRun.DataPath proves the language choice is kept.
        Assert.False(settings.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
        GameManager.Instance.SaveData();
        GameRun.StartInHome(dataPath: GameRun.DataPath);
        Assert.Contains("text: SettingsTitle: Ajustes", GameRun.Do("press SettingsButton", "show"));
    }

    [Theory]
    [InlineData(0, "", true)]
    [InlineData(0, "today", false)]
    [InlineData(1, "old", true)]
    [InlineData(1, "current", false)]
    [InlineData(2, "", false)]
    public void RateUsOpensAfterTheBagMenuClosesAsTheRateTypeSays(int type, string last, bool opens)
    {
        // The rows show the rule: type 0 opens unless the player was asked today, type 1 opens
        // only when the last version seen differs from Application.version, and type 2 never
        // opens.
        GameRun.StartInHome(p =>
        {
            p.SetRateType((byte)type);
            p.SetLastVersion(last == "current" ? Application.version : last);
            if (last == "today")
                p.SetLastRateDate(DateTime.UtcNow);
        });
        // Raising the bag menu event with false stands for the menu closing, which is what prompts
        // the rate-us check.
        OpenBagsController.onOpenBagMenuOpened(false);
        Assert.Equal(opens, GameRun.Do("show").Contains("panel: RateUs"));
    }

    [Fact]
    public void TheEndOfASeasonShowsTheWinPanelAndThenThePackOffer()
    {
        GameRun.StartInHome(p =>
        {
            // The current level and the passed flag are set before Home is built, so Home behaves
            // as though the player has just returned from beating level 40.
            GameManager.Instance.currentLevel = 40;
            GameManager.Instance.SetUserPassedLevel(true);
        });
        Assert.Contains("panel: PanelWinTemporada", GameRun.Do("show"));
        string screen = GameRun.Do("click WorldUIController.PanelWinBackwardAnim", "wait 1", "show");
        Assert.DoesNotContain("panel: PanelWinTemporada", screen);
        Assert.Contains("panel: PanelPackOffer", screen);
        // Level 40 ends the second season: the second pack.
        Assert.Contains("text: PackDiamonds: " + string.Format("{0:n0}", (int)GameManager.Instance.precios.pack2.billetes), screen);
    }

    [Fact]
    public void LevelHundredShowsTheHolidayNewspaper()
    {
        // Level 100 shows the holiday newspaper in place of the season win panel, and its sprite
        // name carries the language, English here.
        GameRun.StartInHome(p =>
        {
            GameManager.Instance.currentLevel = 100;
            GameManager.Instance.SetUserPassedLevel(true);
        });
        string screen = GameRun.Do("show");
        Assert.Contains("panel: PanelVacaciones", screen);
        Assert.DoesNotContain("panel: PanelWinTemporada", screen);
        Assert.Equal("PeriodicoEnglish", Find<WorldUIController>().periodico.sprite.name);
    }

    [Fact]
    public void TheFirstSessionTutorialWaitsForTheDailyRewardThenTheSeason()
    {
        // StartIn("Home") uses a fresh player with no setup, so tutorial 1 is running. It locks
        // the daily reward button at child 2 and attaches a step subscriber to the rewards panel.
        GameRun.StartIn("Home");
        GameRun.Do("wait 1");
        Assert.Equal(1, HomeTutorialManager.GetCurrentTutorial());
        DailyManager daily = Find<DailyManager>();
        Assert.NotNull(daily.dailyRewardsPanel.GetComponentInChildren<TutorialHomeStepSubscriber>());
        Assert.False(daily.dailyRewardsPanel.GetChild(2).GetComponent<Button>().interactable);

        // Claiming reward 0 moves the tutorial's step subscriber from the rewards panel to the
        // season view. The search includes inactive objects, so none is left behind there.
        GameRun.Do("click DailyManager.GiveDailyReward 0", "wait 1");
        Assert.Null(daily.dailyRewardsPanel.GetComponentInChildren<TutorialHomeStepSubscriber>(true));
        Assert.NotNull(Find<WorldUIController>().GetComponentInChildren<TutorialHomeStepSubscriber>());
        OpenWeeks();
        // In tutorial 1 the level details keep only play.
        GameRun.Do("click LevelSelectUIController.LoadLevelInfo 1", "wait 1");
        LevelSelectUIController lv = Find<LevelSelectUIController>();
        Assert.False(lv.cancelLevelDetails.interactable);
        Assert.False(lv.botonesPowerUps[0].interactable);
        Assert.NotNull(lv.levelDetailsPanel.GetComponentInChildren<TutorialHomeStepSubscriber>());
    }

    [Fact]
    public void ASceneChangeAskedWhilePausedLeavesTheLevel()
    {
        // A level is started directly and then paused. The scene load it asks for still leaves the
        // level, and ten seconds covers the loader's check.
        Gameplay.Start(3, "GameplayDayTraining");
        GameRun.Do("wait 1", "click LevelUIController.PauseGame", "click SceneLoader.LoadScene Home", "wait 10");
        // Offline, the loader's network check ends in the arcade hall.
        Assert.Equal("Intenneh", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MutedSoundKeepsTheDecisiveShotDrumMuted()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        // Sound is muted only after the level has loaded. The drum must still play, but muted.
        GameManager.Instance.settings.SetMuteSound(true);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: decisiveShootAnim"));
        AudioSource drum = GameObject.Find("LoopSource").GetComponent<AudioSource>();
        Assert.True(drum.isPlaying);
        Assert.True(drum.mute);
    }

    [Fact]
    public void TheTopBarCountsCoinsGainedUnderALocaleWithDotThousands()
    {
        // The culture is changed for the whole process, so the old value is kept and put back in
        // finally, which keeps the comma-formatted assertions in other tests working.
        CultureInfo old = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        try
        {
            // Under es-ES, 1500 coins show as 1.500. The day-1 reward of 50 coins, claimed at
            // index 0, brings that to 1.550.
            GameRun.StartInHome(p => { p.AddCoins(1500); p.SetLastDate(DateTime.UtcNow.AddHours(-30)); p.SetActualReward(0); });
            Assert.Contains("text: Coins: 1.500", GameRun.Do("show"));
            Assert.Contains("text: Coins: 1.550", GameRun.Do("click DailyManager.GiveDailyReward 0", "wait 2", "show"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
        }
    }
}
