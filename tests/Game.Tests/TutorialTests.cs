/*
 * Drives the in-level tutorials of levels 1 and 5 and the numbered Home tutorials, checking which
 * panel or hint is up at each moment, when time is stopped and when input is on. In-level steps
 * are read from the show text and passed by taps or ContinueTutorial clicks. Home tests build a
 * profile through Home, which edits the player before loading the Home scene, then follow the step
 * names that TutorialHomeStepSubscriber objects carry. Private state, the input flag and the step
 * array, is read by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The tutorials of levels 1 (training) and 5 (the first match), whose steps Tutorials/Level1.json and
// Level5.json list, and the Home tutorials of a new player.
public class TutorialTests
{
    /// <summary>
    /// Each use runs show again, so two reads in a row can differ.
    /// </summary>
    private static string Screen => GameRun.Do("show");

    /// <summary>Plays on until a tutorial panel is up; returns the screen.</summary>
    private static string NextPanel()
    {
        // Waits for any tutorial text, then returns a fresh show taken after the wait.
        Gameplay.Until(() => Screen.Contains("text: TutorialText:"));
        return Screen;
    }

    /// <summary>
    /// Reads the private _enabled flag of the first InputManager found in the scene.
    /// </summary>
    private static bool InputOn => (bool)typeof(InputManager).GetField("_enabled", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(UnityEngine.Object.FindObjectOfType<InputManager>());

    [Fact]
    public void TheTrainingTutorialStopsThePlayAtEachMomentAndThePerfectSaveStepTurnsInputOnAndOff()
    {
        Gameplay.Start(1, "GameplayDayTraining");
        Assert.Contains("TutorialText: Welcome, keeper!", NextPanel());
        // The welcome panel stops time at 0; the tap that closes it brings timeScale back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("TutorialText", GameRun.Do("tap", "show"));
        Assert.Equal(1, Time.timeScale);

        // The grid shows as the first shot is kicked; input stays off until the perfect moment.
        Assert.Contains("TutorialText: Tap the part of the goal", NextPanel());
        // Input stays off while the grid panel is up; ContinueTutorial moves on to the
        // perfect-moment panel, which opens in the PERFECT window with input on.
        Assert.False(InputOn);
        GameRun.Do("click TutorialManager.ContinueTutorial");
        Assert.Contains("TutorialText: Now! Tap just as the ball arrives", NextPanel());
        Assert.Equal(PARADA.PERFECT, Gameplay.Window);
        Assert.True(InputOn);
        // The tap that closes it is the save.
        Assert.Contains("TutorialText: Perfect saves are worth more", GameRun.Do("tap", "show"));
        Assert.Equal(PARADA.PERFECT, PointsManager.GetLastParada());
        // This tap closes the perfect-save panel; by shot 2 of 8 input is off again for the second
        // showing.
        GameRun.Do("tap");
        Gameplay.Until(() => Screen.Contains("Shots: 2/8"));
        Assert.False(InputOn);

        // Shown twice (maxActivations 2); from the third shot InputManager has the input again.
        Assert.Contains("TutorialText: Now! Tap", NextPanel());
        GameRun.Do("tap");
        Gameplay.NextShotIn(PARADA.PERFECT);
        Assert.DoesNotContain("TutorialText", Screen);
        Assert.True(InputOn);

        // Five perfect saves fill the bar (140 points): that step ends only by its button.
        for (int shot = 3; shot <= 5; shot++)
            Gameplay.Tap(PARADA.PERFECT, nextShot: shot > 3);
        Assert.Contains("TutorialText: Bar full: three stars!", GameRun.Do("tap", "show"));
        // ContinueTutorial clears the full-bar panel and time runs at 1 again.
        Assert.DoesNotContain("TutorialText", GameRun.Do("click TutorialManager.ContinueTutorial", "show"));
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheFirstMatchTutorialShowsItsStepsOnceEachAtTheirMoments()
    {
        Gameplay.Start(5, "GameplayDayMatch");
        // The keeper comes on at 30': that panel leaves with the cinematic, not on a tap.
        string screen = NextPanel();
        Assert.Contains("TutorialText: The coach is sending you on.", screen);
        Assert.Contains("cinematic Match_INICIO", screen);
        // A tap leaves the coach panel up; it goes only once Match_INICIO has left the screen.
        Assert.Contains("TutorialText: The coach", GameRun.Do("tap", "show"));
        Gameplay.Until(() => !Screen.Contains("Match_INICIO"));
        Assert.DoesNotContain("TutorialText", Screen);

        Assert.Contains("TutorialText: The other team is about to shoot.", NextPanel());
        // The shot panel closes by ContinueTutorial before the first save; the panels after it
        // close on a tap.
        GameRun.Do("click TutorialManager.ContinueTutorial");
        Gameplay.Tap(PARADA.PERFECT);
        Assert.Contains("TutorialText: Every save fills the motivation bar.", NextPanel());
        GameRun.Do("tap");
        // The second shot: no shot panel this time; a second perfect save fills the bar.
        Gameplay.Tap(PARADA.PERFECT);
        Assert.Contains("TutorialText: The bar is full: your team goes on the counter-attack!", NextPanel());
        GameRun.Do("tap");
        Assert.Contains("TutorialText: Half time!", NextPanel());
        GameRun.Do("tap");
        // The scripted goal against at 50'.
        Assert.Contains("TutorialText: They scored. Keep calm", NextPanel());
        GameRun.Do("tap");
        // Plays on until the end cinematic or a panel appears; no further tutorial panel may come
        // before the end.
        Gameplay.Until(() => Screen.Contains("cinematic End_") || Screen.Contains("TutorialText"));
        Assert.DoesNotContain("TutorialText", Screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ATutorialSetAgainWithOtherDataBuildsThatDatasSteps()
    {
        Gameplay.Start(1, "GameplayDayTraining");
        TutorialData match = GameManager.Instance.GetLevelInfo(5).tutorialData;
        // Level 1 runs with its own tutorial; setting level 5's data must rebuild the private
        // steps array so its step types follow that data in order.
        TutorialManager.Instance.SetTutorial(match);
        ITutorialStep[] steps = (ITutorialStep[])typeof(TutorialManager).GetField("steps", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(TutorialManager.Instance);
        Assert.Equal(match.steps.Select(s => s.type), steps.Select(s => s.GetStepType()));
    }

    /// <summary>Home for a player at the start of the campaign, as GameRun starts it and setup changes it.</summary>
    private static PlayerData Home(Action<PlayerData> setup)
    {
        GameRun.Start();
        PlayerData p = GameManager.Instance.player;
        // The last date is set to now before setup runs, and the whole profile is changed before
        // the Home scene loads.
        p.SetLastDate(DateTime.UtcNow);
        setup(p);
        SceneManager.LoadScene("Home");
        // Three frames and a second let Home start and place its hints before the tests read them.
        GameRun.Do("frames 3", "wait 1");
        return p;
    }

    /// <summary>The Home tutorial hints on screen.</summary>
    private static string Hints => string.Join(",", UnityEngine.Object.FindObjectsOfType<TutorialHomeStepSubscriber>().Select(s => s.tutorialStep));

    /// <summary>
    /// Found again on each use, like Hints.
    /// </summary>
    private static LevelSelectUIController Levels => UnityEngine.Object.FindObjectOfType<LevelSelectUIController>();

    [Fact]
    public void TutorialOneWithTodaysGiftTakenStartsAtTheSeasonAndEndsWhenTheLevelIsPlayed()
    {
        // Today's gift taken and no level won make tutorial 1 current; its hints go world, level
        // 1, play, and loading the level clears them.
        Home(p => p.SetGotDailyReward(true));
        Assert.Equal(1, HomeTutorialManager.GetCurrentTutorial());
        Assert.Equal("WORLD_SELECTION", Hints);
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1");
        Assert.Equal("LEVEL_SELECTION", Hints);
        GameRun.Do("click LevelSelectUIController.LoadLevelInfo 1", "wait 1");
        Assert.Equal("PLAY_LEVEL", Hints);
        GameRun.Do("click LevelSelectUIController.LoadSelectedLevel", "wait 0.5");
        Assert.Equal("", Hints);
        Assert.Equal(1, GameManager.Instance.currentLevel);
    }

    [Fact]
    public void TheFirstBagLeadsThroughTheLockerRoomIntoThePowerUpTutorial()
    {
        // Level 1 won: its bronze bag is the first bag (its loot holds the PorDos tutorial 3 asks for).
        PlayerData p = Home(q => { q.SetGotDailyReward(true); q.SetLevelStar(0, 1, 3); q.GetInventory().AddBag(0); });
        // Level 1 won with one bag in the inventory makes tutorial 2 current.
        Assert.Equal(2, HomeTutorialManager.GetCurrentTutorial());
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1");
        Assert.Equal("OPEN_BAG_PANEL", Hints);
        GameRun.Do("click PanelAbrirBolsas.AbrirPanelAbrirBolsas", "wait 1");
        Assert.Equal("OPEN_BRONZE_BAG", Hints);
        GameRun.Do("click PanelAbrirBolsas.OpenBag 0", "wait 1");
        Assert.Equal("OPEN_LOCKER_ROOM", Hints);
        // Opening the bag adds one power-up 2 before any card is clicked through.
        Assert.Equal(1, (int)p.GetInventory().GetPowerUp(2));
        GameRun.Do(Enumerable.Repeat("click OpenBagsController.NextCard", 5).ToArray());
        GameRun.Do("click CanvasGeneralController.ShowVestuario", "wait 1");
        Assert.Equal("CLICK_STATS", Hints);
        GameRun.Do("click TutorialHomeStepSubscriber.ButtonDestroyObject", "wait 1");
        Assert.Equal("EQUIP_GEAR", Hints);
        RellenarScrollView wardrobe = UnityEngine.Object.FindObjectOfType<RellenarScrollView>();
        GameRun.Do("click RellenarScrollView.OpenCustomization");
        // The first item in zonaEquipaciones is clicked through its Button directly after
        // OpenCustomization fills the list.
        wardrobe.zonaEquipaciones.GetChild(0).GetComponent<Button>().onClick.Invoke();
        GameRun.Do("wait 1");
        Assert.Equal("SAVE_GEAR", Hints);
        GameRun.Do("click EquiparPortero.Guardar", "wait 1", "click CanvasGeneralController.CloseVestuario", "wait 2");
        // Saving and closing the locker room ends tutorial 2; tutorial 3 shows no hint until level
        // 2's details open.
        Assert.Equal(3, HomeTutorialManager.GetCurrentTutorial());
        Assert.Equal("", Hints);
        GameRun.Do("click LevelSelectUIController.LoadLevelInfo 2", "wait 1");
        Assert.Equal("ACTIVATE_POWERUP", Hints);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TutorialThreeOpensOnlyLevelTwoAndEndsWithAFreePorDosThatStaysOn()
    {
        // Level 1 at 2 stars with one power-up 2 in stock starts at tutorial 3.
        PlayerData p = Home(q => { q.SetGotDailyReward(true); q.SetLevelStar(0, 1, 2); q.GetInventory().SetPowerUp(2, 1); });
        Assert.Equal(3, HomeTutorialManager.GetCurrentTutorial());
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1", "click LevelSelectUIController.LoadLevelInfo 1");
        // Level 1's details stay closed in tutorial 3; flechaNivelDos shows instead.
        Assert.True(Levels.flechaNivelDos.activeSelf);
        Assert.False(Levels.levelDetailsPanel.activeSelf);

        GameRun.Do("click LevelSelectUIController.LoadLevelInfo 2", "wait 1");
        Button play = Levels.playButton.GetComponent<Button>();
        Assert.False(play.interactable);
        Assert.False(Levels.cancelLevelDetails.interactable);
        // Only power-up button 2 is usable, and neither play nor cancel works until it is clicked.
        Assert.Equal(new[] { false, false, true, false }, Levels.botonesPowerUps.Select(b => b.interactable));
        Assert.Equal("ACTIVATE_POWERUP", Hints);

        GameRun.Do("click LevelSelectUIController.OnPorDosClick", "wait 1");
        Assert.True(play.interactable);
        Assert.Equal("", Hints);
        // OnPorDosClick ends tutorial 3 and enables play, yet the stock still holds 1, so this use
        // is free.
        Assert.Equal(1, (int)p.GetInventory().GetPowerUp(2));
        // A second click does not turn it off: noDisable and tickPordos stay active.
        GameRun.Do("click LevelSelectUIController.OnPorDosClick");
        Assert.True(Levels.noDisable.activeSelf);
        Assert.True(Levels.tickPordos.activeSelf);
    }

    [Fact]
    public void APlayerPastTheTutorialsSeesNone()
    {
        // Both levels won with three stars: no tutorial is current and level 2's details open with
        // play and cancel usable.
        Home(q => { q.SetGotDailyReward(true); q.SetLevelStar(0, 1, 3); q.SetLevelStar(0, 2, 3); q.GetInventory().AddBag(0); });
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1", "click LevelSelectUIController.LoadLevelInfo 2", "wait 1");
        Assert.Equal(0, HomeTutorialManager.GetCurrentTutorial());
        Assert.Equal("", Hints);
        Assert.True(Levels.cancelLevelDetails.interactable);
        Assert.True(Levels.playButton.GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheLockerRoomInfoWalksThroughItsHighlightsOneTapAtATime()
    {
        Home(q => { q.SetGotDailyReward(true); q.SetLevelStar(0, 1, 3); q.SetLevelStar(0, 2, 3); });
        HomeTutorialManager tutorial = UnityEngine.Object.FindObjectOfType<HomeTutorialManager>();
        // The locker room opens before StartVestuarioInfoTutorial, whose panel starts with
        // pasos[0] fully shown.
        string screen = GameRun.Do("click CanvasGeneralController.ShowVestuario", "wait 1", "click HomeTutorialManager.StartVestuarioInfoTutorial", "show");
        Assert.Contains("panel: TutorialVestuario", screen);
        Assert.Contains("text: Bocadillo: This is your locker room.", screen);
        Assert.True(HomeTutorialManager.GetShowingVestuarioInfo());
        Assert.Equal(1, tutorial.pasos[0].color.a);

        // Highlights 0-3 one by one, 4-7 together, then 8, each with its text.
        screen = GameRun.Do("click HomeTutorialManager.NextStep", "click HomeTutorialManager.NextStep", "click HomeTutorialManager.NextStep",
            "click HomeTutorialManager.NextStep", "frames 1", "show");
        Assert.Contains("text: Bocadillo: These are your stats.", screen);
        // After four NextStep clicks, highlights 0 to 3 are hidden, 4 to 7 shown together at alpha
        // 1, and 8 not yet shown.
        Assert.Equal(new[] { 0f, 0f, 0f, 0f, 1f, 1f, 1f, 1f, 0f }, tutorial.pasos.Select(i => i.color.a));
        screen = GameRun.Do("click HomeTutorialManager.NextStep", "frames 1", "show");
        Assert.Contains("text: Bocadillo: Save your gear before you leave.", screen);
        Assert.Equal(1, tutorial.pasos[8].color.a);

        // One NextStep past highlight 8 closes the panel, clears GetShowingVestuarioInfo and hides
        // every highlight.
        screen = GameRun.Do("click HomeTutorialManager.NextStep", "frames 1", "show");
        Assert.DoesNotContain("TutorialVestuario", screen);
        Assert.False(HomeTutorialManager.GetShowingVestuarioInfo());
        Assert.All(tutorial.pasos, i => Assert.Equal(0, i.color.a));
        Assert.Empty(Engine.Exceptions);
    }
}
