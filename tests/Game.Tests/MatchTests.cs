/*
 * Plays levels in the gameplay scenes through Gameplay, which sets the level that Home's play
 * button would set, runs frames, and taps shots at a chosen timing window read through reflection
 * from PointsManager. Most tests use level 10, whose timeline is given in the comment above
 * MatchTests, and derive scores, points, costs and flight times from it. Subscriptions to
 * ShootManager's static events are always removed once the test has read them, so later shots and
 * tests don't run stale handlers.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Starts a level as Home's play button leaves it (currentLevel set, its scene loaded) and plays its shots.</summary>
public static class Gameplay
{
    /// <summary>
    /// currentLevel must be set before the scene loads, because the scene reads it on start. The
    /// three frames let it set up, and their output is returned.
    /// </summary>
    public static string Start(int level, string scene)
    {
        GameRun.Start();
        GameManager.Instance.currentLevel = level;
        SceneManager.LoadScene(scene);
        return GameRun.Do("frames 3");
    }

    /// <summary>Runs frames until the condition holds (at most two minutes of play); returns what they printed.</summary>
    public static string Until(Func<bool> done)
    {
        // The output of every frame is collected, so a caller can find lines that appeared only
        // between frames. 3600 frames is the two minutes in the summary, and it is also the limit
        // after which the loop gives up without throwing.
        string printed = "";
        for (int i = 0; i < 3600 && !done(); i++)
            printed += GameRun.Do("frames 1");
        return printed;
    }

    /// <summary>Ten seconds of frames, for the loader's network check and fades.</summary>
    public static void SceneChange()
    {
        // The 300 frames are the ten seconds in the summary.
        Engine.RunFrames(300);
    }

    public static LevelManager Level => UnityEngine.Object.FindObjectOfType<LevelManager>();

    /// <summary>The timing window the ball in flight is in now.</summary>
    public static PARADA Window => (PARADA)typeof(PointsManager).GetMethod("GetCurrentState", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(UnityEngine.Object.FindObjectOfType<PointsManager>(), null);

    /// <summary>Waits for the next shot and lets it fly until it is in the window.</summary>
    public static void NextShotIn(PARADA window)
    {
        // The handler is subscribed only until one shot begins and then removed. Without the
        // removal it would keep setting a captured variable for every later shot.
        bool flying = false;
        Action begin = () => flying = true;
        ShootManager.eventShootBegin += begin;
        Until(() => flying);
        ShootManager.eventShootBegin -= begin;
        Until(() => Window == window);
    }

    /// <summary>Taps the next shot's zone (or the next column's) in the window; returns what the screen shows after the save.</summary>
    public static string Tap(PARADA window, bool rightZone = true, bool nextShot = true)
    {
        // With nextShot false the shot already in flight is used, for example when power-ups have
        // just been spent on it. Either way the code waits for the window again.
        if (nextShot)
            NextShotIn(window);
        Until(() => Window == window);
        int target = (int)Level.GetCurrentShoot().GetTarget();
        // The wrong zone is the next column, wrapping around: target 4 gives 5 and target 9 gives
        // 1, so it never equals the right target.
        GOAL_TARGET zone = (GOAL_TARGET)(rightZone ? target : target % 9 + 1);
        return GameRun.Do("tap " + zone, "wait 2", "show");
    }

    public static int Segments
    {
        get
        {
            // Counts only the active child segments of the motivation bar, which is how the bar
            // shows how full it is.
            Transform segments = UnityEngine.Object.FindObjectOfType<BarraMotivacion>().BarritasParent;
            return Enumerable.Range(0, segments.childCount).Count(i => segments.GetChild(i).gameObject.activeSelf);
        }
    }
}

// Level 10 (world 1, level 5, night): opponent shots at 13', 39', 65' (1.95 s, 1.85 s, 1.75 s), team goals at
// 20' and 67', half time at 45'; 60 points fill the motivation bar.
public class MatchTests
{
    [Fact]
    public void TheMatchPlaysItsEventsByMinuteAndATapSkipsTheEntryCinematic()
    {
        // A tap during the entry cinematic skips it, and after 1.5 seconds the 13' corner is under
        // way.
        Gameplay.Start(10, "GameplayNightMatch");
        Assert.Contains("text: Cinematic: cinematic Entry_MATCH", GameRun.Do("wait 1", "show"));
        string skipped = GameRun.Do("tap", "wait 1.5", "show");
        Assert.Contains("cinematic Opponent_CORNER", skipped);
        Assert.Contains("text: Minute: 13'", skipped);

        // With no save at 13' that shot goes in, so the 20' headed team goal makes the score 1 -
        // 1.
        Gameplay.Until(() => GameRun.Do("show").Contains("TeamGoal_GOL_CABEZA"));
        string goal = GameRun.Do("wait 2.5", "show");
        Assert.Contains("text: Minute: 20'", goal);
        Assert.Contains("panel: GoalLetters", goal);
        Assert.Contains("text: Score: 1 - 1", goal);
    }

    [Fact]
    public void ASaveInTheWindowAddsPointsAndFillsTheMotivationBar()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        // A perfect save adds 30 points, scores nothing, and lights 8 segments of the bar.
        string screen = Gameplay.Tap(PARADA.PERFECT);
        Assert.Equal(PARADA.PERFECT, PointsManager.GetLastParada());
        Assert.Contains("text: SavePoints: +30!", screen);
        Assert.Contains("text: Score: 0 - 0", GameRun.Do("wait 2", "show"));
        Assert.Equal(8, Gameplay.Segments);
    }

    [Fact]
    public void APerfectSaveShortensTheFlightToTheKeepersShorterDive()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        // The shot's start and end times are taken from ShootManager's static events. A perfect
        // save must shorten the 1.95 s first shot to between 1 s and 98% of its full time.
        float begin = 0, end = 0;
        Action began = () => begin = Time.time, reached = () => end = Time.time;
        ShootManager.eventShootBegin += began;
        ShootManager.onSimulationEnd += reached;
        Gameplay.Tap(PARADA.PERFECT);
        ShootManager.eventShootBegin -= began;
        ShootManager.onSimulationEnd -= reached;
        Assert.InRange(end - begin, 1f, 0.98f * 1.95f);
    }

    [Fact]
    public void APerfectSaveInSlowMotionCatchesTheBallAtTheEndOfItsCurve()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        ShootManager shoot = UnityEngine.Object.FindObjectOfType<ShootManager>();
        float scale = 1;
        // timeScale is captured when the simulation ends, after a perfect tap. It must be the 0.4
        // slow motion, and the curve step reached must be between 1 and 1.02, the end of the
        // curve.
        Action reached = () => scale = Time.timeScale;
        ShootManager.onSimulationEnd += reached;
        Gameplay.NextShotIn(PARADA.PERFECT);
        GameRun.Do("tap " + Gameplay.Level.GetCurrentShoot().GetTarget());
        Gameplay.Until(() => shoot.particles.isPlaying);
        ShootManager.onSimulationEnd -= reached;
        Assert.Equal(0.4f, scale);
        Assert.InRange((float)typeof(ShootManager).GetMethod("GetCurrentStep", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shoot, null), 1f, 1.02f);
    }

    [Fact]
    public void HalfwayAlongTheCurveIsHalfItsLengthAndFlightTime()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        Gameplay.NextShotIn(PARADA.TOO_SOON);
        ShootManager shoot = UnityEngine.Object.FindObjectOfType<ShootManager>();
        // At the curve's midpoint both the time, 0.975 s of the 1.95 s, and the distance are half
        // of the full value, to 3 decimals.
        Assert.Equal(1.95f / 2, shoot.GetTimeToCurvePoint(0.5f), 3);
        Assert.Equal(shoot.GetDistanceToCurvePoint(1) / 2, shoot.GetDistanceToCurvePoint(0.5f), 3);
    }

    [Theory]
    [InlineData(PARADA.TOO_SOON, true, "Too soon!")]
    [InlineData(PARADA.GOOD, false, "Wrong side!")]
    public void ATapTooSoonOrOnTheWrongSideIsAGoalAgainst(PARADA window, bool rightZone, string feedback)
    {
        Gameplay.Start(10, "GameplayNightMatch");
        // A tap too soon, or in the wrong zone during the good window, lets the 13' shot in, which
        // makes the score 0 - 1 and leaves the bar empty.
        string screen = Gameplay.Tap(window, rightZone) + GameRun.Do("wait 2", "show");
        Assert.Contains("text: FeedbackFail: " + feedback, screen);
        Assert.Contains("text: Score: 0 - 1", screen);
        Assert.Equal(0, Gameplay.Segments);
    }

    [Fact]
    public void TwoPerfectSavesFillTheBarForACounterAttackGoal()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        Gameplay.Tap(PARADA.PERFECT);
        // Two perfect saves give 30 points each, reaching the 60 that fill the bar. The
        // counter-attack goal and the 20' goal make 2 - 0 by half time, and the full-bar panel is
        // gone by then.
        string full = Gameplay.Tap(PARADA.PERFECT) + GameRun.Do("wait 1", "show");
        Assert.Contains("panel: BarraCompleta", full);
        Gameplay.Until(() => GameRun.Do("show").Contains("Minute: 45'"));
        string after = GameRun.Do("wait 1", "show");
        Assert.Contains("text: Score: 2 - 0", after);
        Assert.DoesNotContain("BarraCompleta", after);
    }

    [Fact]
    public void MissingEveryShotWarnsOfTheDecisiveShotAndOffersAReplayForDiamonds()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        // With no taps, the goals at 13' and 39' and the team goal at 20' make 1 - 2 before the
        // 65' decisive shot.
        GameManager.Instance.player.AddDiamonds(20);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: decisiveShootAnim"));
        Assert.Contains("text: Score: 1 - 2", GameRun.Do("show"));
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: RepeatEventPanel"));
        Assert.Contains("text: RepeatCost: -8", GameRun.Do("show"));

        // The first replay costs 8, taking 20 diamonds to 12. The next costs 16, which 12 can't
        // pay, so MiniShop opens and the diamond count is unchanged. Declining the replay then
        // loses the level.
        string replay = GameRun.Do("click LevelUIController.AcceptRepeatEvent", "show");
        Assert.Equal(12, (int)GameManager.Instance.player.GetDiamonds());
        Assert.Contains("text: Score: 1 - 2", replay);
        Assert.DoesNotContain("RepeatEventPanel", replay);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: RepeatEventPanel"));
        Assert.Contains("text: RepeatCost: -16", GameRun.Do("show"));

        string shop = GameRun.Do("click LevelUIController.AcceptRepeatEvent", "show");
        Assert.Contains("panel: MiniShop", shop);
        Assert.Equal(12, (int)GameManager.Instance.player.GetDiamonds());
        string end = GameRun.Do("click LevelUIController.CancelRepeatEvent", "wait 1", "show");
        Assert.Contains("panel: FailedLevel", end);
        Assert.Contains("cinematic End_MATCH_LOSE", end);
        Assert.True(GameManager.Instance.player.GetStarsInLevel(1, 5) <= 0);
    }

    [Fact]
    public void ThePowerUpPanelOpensInTheRunUpSlowMotionAndAPowerUpIsSpent()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        Inventory inventory = GameManager.Instance.player.GetInventory();
        // One unit of each of the four power-ups is stocked. The panel opens in the slowed run-up,
        // and using one restores timeScale 1 and spends it.
        for (int i = 0; i < 4; i++)
            inventory.SetPowerUp(i, 1);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: PowerUpsPanel"));
        GameRun.Do("frames 3");
        Assert.True(Time.timeScale < 1);
        Assert.Contains("text: PremonicionCount: 1", GameRun.Do("show"));

        string used = GameRun.Do("click LevelUIController.UserPowerUp 0", "show");
        Assert.DoesNotContain("PowerUpsPanel", used);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, (int)inventory.GetPowerUp(0));
        Gameplay.NextShotIn(PARADA.TOO_SOON);
        Assert.Contains("panel: PremonitionMarker", GameRun.Do("show"));
    }

    [Fact]
    public void QuesitoEscarchaAndPorDosChangeTheShot()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        Inventory inventory = GameManager.Instance.player.GetInventory();
        for (int i = 0; i < 4; i++)
            inventory.SetPowerUp(i, 1);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: PowerUpsPanel"));
        // Power-ups 1 to 3 are used together. On the next shot the ball trail is on and the
        // Escarcha panel is shown. Flight time becomes 1.95 × 1.5 = 2.925 s, and a perfect save
        // pays +60 in place of +30.
        GameRun.Do("click LevelUIController.UserPowerUp 1", "click LevelUIController.UserPowerUp 2", "click LevelUIController.UserPowerUp 3");
        Gameplay.NextShotIn(PARADA.TOO_SOON);
        BallRendererController ball = UnityEngine.Object.FindObjectOfType<BallRendererController>();
        Assert.True(ball.feedbackTrail.enabled);
        Assert.Contains("panel: Escarcha", GameRun.Do("show"));
        Assert.Equal(1.95f * 1.5f, Gameplay.Level.GetCurrentShoot().GetTime(), 3);
        Assert.Contains("text: SavePoints: +60!", Gameplay.Tap(PARADA.PERFECT, nextShot: false));
    }

    [Fact]
    public void WinningPaysTheStarGoldAndBagSavesAndUnlocksTheNextLevel()
    {
        GameRun.Online();
        Gameplay.Start(10, "GameplayNightMatch");
        PlayerData player = GameManager.Instance.player;
        // The level starts at 0 stars, so this win is a first win. It pays the 240 reward plus 6
        // more gold, which the repeat test shows is also paid on replays. It also gives one type-0
        // bag and logs the analytics event under the level's zero-padded number, 010.
        player.SetLevelStar(1, 5, 0);
        int coins = player.GetCoins(), bags = player.GetInventory().GetBags(0);
        for (int shot = 0; shot < 3; shot++)
            Gameplay.Tap(PARADA.GOOD);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: EndLevelPanel"));
        string end = GameRun.Do("show");
        Assert.Contains("text: EndResult: 3 - 0", end);
        Assert.Contains("text: Rewards: +240", end);
        Assert.Contains("NumGuantes=3, NumMonedas=", Firebase.Analytics.FirebaseAnalytics.LoggedEvents.Last(e => e.StartsWith("LevelComplete_010 ")));
        Assert.Equal(3, player.GetStarsInLevel(1, 5));
        Assert.Equal(0, player.GetStarsInLevel(2, 1));
        Assert.Equal(coins + 240 + 3 * 2, (int)player.GetCoins());
        Assert.Equal(bags + 1, (int)player.GetInventory().GetBags(0));

        GameRun.Do("click LevelUIController.LoadHome");
        Gameplay.SceneChange();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        // Reloading from GameRun.DataPath shows that the three stars were saved.
        GameRun.Start(GameRun.DataPath);
        Assert.Equal(3, GameManager.Instance.player.GetStarsInLevel(1, 5));
        GameRun.Offline();
    }

    [Fact]
    public void WinningLevelTwentyTheLastMatchOfSeasonOneGivesTheSeasonOneBag()
    {
        // Winning level 20 gives a bag of type 0 and none of type 1.
        Gameplay.Start(20, "GameplayNightMatch");
        Inventory inventory = GameManager.Instance.player.GetInventory();
        int bags = inventory.GetBags(0);
        for (int shot = 0; shot < 3; shot++)
            Gameplay.Tap(PARADA.GOOD);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: EndLevelPanel"));
        Assert.Contains("text: EndResult: 3 - 0", GameRun.Do("show"));
        Assert.Equal(bags + 1, (int)inventory.GetBags(0));
        Assert.Equal(0, (int)inventory.GetBags(1));
    }

    [Fact]
    public void RepeatingAWonMatchPlaysItAfreshAndItsEndShowsWhatThisPlayPaid()
    {
        GameRun.Online();
        Gameplay.Start(10, "GameplayNightMatch");
        PlayerData player = GameManager.Instance.player;
        player.SetLevelStar(1, 5, 0);
        for (int shot = 0; shot < 3; shot++)
            Gameplay.Tap(PARADA.GOOD);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: EndLevelPanel"));
        // A repeat resets the score and minute, hides the end screen and brings back the pause
        // button.
        string again = GameRun.Do("wait 2", "click LevelUIController.RepeatLevel", "wait 1", "show");
        Assert.Contains("text: Score: 0 - 0", again);
        Assert.Contains("text: Minute: 0'", again);
        Assert.DoesNotContain("EndResult", again);
        Assert.DoesNotContain("cinematic End_", again);
        Assert.True(UnityEngine.Object.FindObjectOfType<LevelUIController>().pauseButton.activeSelf);

        // On the repeat only the 6 gold from play is paid, shown as Rewards +0 and TotalGold +6.
        int coins = player.GetCoins();
        for (int shot = 0; shot < 3; shot++)
            Gameplay.Tap(PARADA.GOOD);
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: EndLevelPanel"));
        string end = GameRun.Do("show");
        Assert.Contains("text: Rewards: +0", end);
        Assert.Contains("text: TotalGold: +6", end);
        Assert.Equal(coins + 6, (int)player.GetCoins());
        GameRun.Offline();
    }

    [Fact]
    public void TheEndScreenButtonsRepeatReloadAndPause()
    {
        GameRun.Online();
        Gameplay.Start(10, "GameplayNightMatch");
        // PauseGame toggles: the first call stops time at scale 0 and shows the pause panel, and
        // the second call restores scale 1.
        string paused = GameRun.Do("click LevelUIController.PauseGame", "show");
        Assert.Contains("panel: PausePanel", paused);
        Assert.Equal(0f, Time.timeScale);
        GameRun.Do("click LevelUIController.PauseGame");
        Assert.Equal(1f, Time.timeScale);

        Gameplay.Until(() => GameRun.Do("show").Contains("panel: RepeatEventPanel"));
        // Declining the replay ends the level. RepeatLevel then starts it again from the entry
        // cinematic, while ReloadLevel loads the same scene again with the score reset.
        GameRun.Do("click LevelUIController.CancelRepeatEvent", "wait 3");
        GameRun.Do("click LevelUIController.RepeatLevel");
        Assert.Contains("cinematic Entry_MATCH", GameRun.Do("wait 1", "show"));

        GameRun.Do("click LevelUIController.ReloadLevel");
        Gameplay.SceneChange();
        Assert.Equal("GameplayNightMatch", SceneManager.GetActiveScene().name);
        Assert.Contains("text: Score: 0 - 0", GameRun.Do("show"));
        GameRun.Offline();
    }
}
