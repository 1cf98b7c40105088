/*
 * Plays training level 2 and the arcade mode with Gameplay and GameRun commands, then checks
 * scores, stars, gold, the extra-shot offer and its diamond price, and the return to the hall.
 * Each test starts its own run: Gameplay.Start for a campaign level, or the private ToHall for the
 * offline arcade hall. Screens are read as text from the show command, and the profile through
 * GameManager.Instance.player. Tests that switch GameRun.Online set it back Offline before they
 * return.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Level 2 (world 0): ten random free kicks of 1.8 to 2.2 s, stars at 80, 120 and 160 points, 25/25/50 gold.
public class TrainingTests
{
    /// <summary>
    /// Looked up again on each use, so it always finds the bar of the scene loaded at that moment.
    /// </summary>
    private static TrainingPointsBar Bar => UnityEngine.Object.FindObjectOfType<TrainingPointsBar>();

    /// <summary>
    /// Plays on with no save tapped until the AddTirosPanel shows, which happens once the shots run
    /// out.
    /// </summary>
    private static string MissAllShots() => Gameplay.Until(() => GameRun.Do("show").Contains("panel: AddTirosPanel"));

    [Fact]
    public void SavesScorePointsAndAThreeStarTrainingEndsEarlyWithItsGold()
    {
        Gameplay.Start(2, "GameplayDayTraining");
        // Level 2 starts at zero stars, so the three stars and their gold checked below come from
        // this run.
        GameManager.Instance.player.SetLevelStar(0, 2, 0);
        // Takes the transform of every CameraShake plus the end window's afterGameShake, to check
        // at the end that each one is back at rest.
        Transform[] shaken = UnityEngine.Object.FindObjectsOfType<CameraShake>().Append(UnityEngine.Object.FindObjectOfType<LevelUIController>().afterGameShake)
            .Select(s => s.camTransform).ToArray();
        int coins = GameManager.Instance.player.GetCoins();
        Assert.Contains("text: Shots: 1/10", Gameplay.Tap(PARADA.PERFECT));
        // One perfect save scores 30, and the bar fill is 30 / 80 / 3 = 0.125, compared to three
        // decimals.
        Assert.Equal(30 / 80f / 3, Bar.pointsBar.fillAmount, 3);

        string printed = "";
        // Five more perfect saves make 6 × 30 = 180 points, past the 160 of three stars, so the
        // training ends at shot 6 of 10.
        for (int shot = 2; shot <= 6; shot++)
            printed += Gameplay.Tap(PARADA.PERFECT);
        printed += GameRun.Do("wait 8");
        string end = GameRun.Do("show");
        Assert.Contains("text: Shots: 6/10", end);
        Assert.Contains("panel: EndLevelPanel", end);
        Assert.Contains("text: Title: Training complete!", end);
        Assert.Contains("text: Rewards: +100", end);
        Assert.Contains("cinematic End_TRAINING_WIN", end);
        Assert.Contains("LevelComplete_002", printed);
        Assert.Equal(3, GameManager.Instance.player.GetStarsInLevel(0, 2));
        // Gold gained is 25 + 25 + 50 = 100 for the three stars plus 6 × 3 = 18 for the six shots
        // played.
        Assert.Equal(coins + 100 + 6 * 3, (int)GameManager.Instance.player.GetCoins());
        // The end window's shakes are over: every shaken transform is back at rest.
        Assert.All(shaken, t => Assert.Equal(Vector3.zero, t.localPosition));
    }

    [Fact]
    public void TheBallInFlightGivesItsDirectionTowardTheGoal()
    {
        Gameplay.Start(2, "GameplayDayTraining");
        Gameplay.NextShotIn(PARADA.GOOD);
        // Read while the ball of the GOOD-window shot is in flight: it must be a unit vector with
        // negative z.
        Vector3 direction = UnityEngine.Object.FindObjectOfType<BallPhysics>().GetBallDirection();
        Assert.Equal(1f, direction.magnitude, 3);
        Assert.True(direction.z < 0);
    }

    [Fact]
    public void MoreCurveStepsAfterAShotDrawTheNextShotWithThem()
    {
        Gameplay.Start(2, "GameplayDayTraining");
        Gameplay.Tap(PARADA.PERFECT);
        // The private shot field of the level's ShootManager is read by reflection so its step
        // count can change between shots.
        ShotCurve curve = (ShotCurve)typeof(ShootManager).GetField("shot", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(Gameplay.Level.shootManager);
        // 40 steps need 41 line points; the next shot must draw them all without an index error.
        curve.SetSteps(40);
        Assert.DoesNotContain("IndexOutOfRange", GameRun.Do("wait 5"));
        Assert.Equal(41, Gameplay.Level.lineRenderer.positionCount);
    }

    [Fact]
    public void OutOfShotsThreeMoreCostDiamondsAndTooFewOpenTheMiniShop()
    {
        Gameplay.Start(2, "GameplayDayTraining");
        MissAllShots();
        string offer = GameRun.Do("show");
        // After ten missed shots the first offer costs 8 diamonds.
        Assert.Contains("text: AddTirosCost: -8", offer);
        Assert.Contains("text: Shots: 10/10", offer);

        // With too few diamonds the Yes button opens the MiniShop over the offer, which stays up.
        string shop = GameRun.Do("click TrainingSimulation.OnSiAddClientesButton", "show");
        Assert.Contains("panel: MiniShop", shop);
        Assert.Contains("panel: AddTirosPanel", shop);

        // Exactly 8 diamonds pay for three more shots: the balance drops to 0 and the count goes
        // to 13.
        GameManager.Instance.player.AddDiamonds(8);
        string more = GameRun.Do("click TrainingSimulation.OnSiAddClientesButton", "wait 2", "show");
        Assert.Equal(0, (int)GameManager.Instance.player.GetDiamonds());
        Assert.DoesNotContain("MiniShop", more);
        Assert.Contains("text: Shots: 11/13", more);
        MissAllShots();
        // The second offer in the same run costs 16, double the first.
        Assert.Contains("text: AddTirosCost: -16", GameRun.Do("show"));
    }

    [Fact]
    public void ARepeatedTrainingCountsItsShotsAndPricesMoreShotsFromTheStart()
    {
        // Runs online; Offline at the end restores the setting the other tests expect.
        GameRun.Online();
        Gameplay.Start(2, "GameplayDayTraining");
        // 20 diamonds cover the 8-diamond offer, and the three extra shots are all saved before
        // the rest run out.
        GameManager.Instance.player.AddDiamonds(20);
        MissAllShots();
        GameRun.Do("click TrainingSimulation.OnSiAddClientesButton");
        for (int shot = 0; shot < 3; shot++)
            Gameplay.Tap(PARADA.PERFECT);
        MissAllShots();
        Assert.Contains("panel: EndLevelPanel", GameRun.Do("click TrainingSimulation.OnNoAddClientesButton", "wait 1", "show"));

        // Repeating the level resets the count to 0/10 and the first offer to 8 again, not 16.
        string again = GameRun.Do("click LevelUIController.RepeatLevel", "show");
        Assert.Contains("text: Shots: 0/10", again);
        Assert.Contains("panel: TrainingProgress", again);
        MissAllShots();
        Assert.Contains("text: AddTirosCost: -8", GameRun.Do("show"));

        // Leaves through Home and reloads level 2 from level select; the first perfect save still
        // reports +30 saved points.
        GameRun.Do("click TrainingSimulation.OnNoAddClientesButton", "wait 3", "click LevelUIController.LoadHome", "wait 10",
            "click LevelSelectUIController.LoadLevelInfo 2", "click LevelSelectUIController.LoadSelectedLevel", "wait 10");
        Assert.Contains("text: SavePoints: +30!", Gameplay.Tap(PARADA.PERFECT));
        GameRun.Offline();
    }

    [Fact]
    public void RefusingMoreShotsEndsTheTrainingWithoutStars()
    {
        Gameplay.Start(2, "GameplayDayTraining");
        MissAllShots();
        // Refusing more shots ends the training as failed with the fail cinematic, and level 2
        // gets no stars.
        string end = GameRun.Do("click TrainingSimulation.OnNoAddClientesButton", "wait 1", "show");
        Assert.Contains("panel: FailedLevel", end);
        Assert.Contains("text: FailedLevelText: Training failed", end);
        Assert.Contains("cinematic End_TRAINING_FAIL", end);
        Assert.DoesNotContain("AddTirosPanel", end);
        Assert.True(GameManager.Instance.player.GetStarsInLevel(0, 2) <= 0);
    }

    /// <summary>The offline start: GameInit finds no network and opens the arcade hall with a blank profile.</summary>
    private static void ToHall()
    {
        GameRun.Start();
        // Twelve seconds after consent give GameInit time to find no network and load the hall.
        GameRun.Do("click GameInitializer.AcceptGDPR", "wait 12");
        Assert.Equal("Intenneh", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Each row: arcade difficulty, the range in seconds every shoot time must fall in, then the
    /// points for one and for three stars; difficulty 0 wants 60 and 100 with 1.75 to 2 s shots,
    /// difficulty 3 wants 200 and 270 with 0.75 to 0.9 s shots.
    /// </summary>
    [Theory]
    [InlineData(0, 1.75f, 2f, 60, 100)]
    [InlineData(1, 1.25f, 1.75f, 100, 140)]
    [InlineData(2, 0.9f, 1.25f, 140, 180)]
    [InlineData(3, 0.75f, 0.9f, 200, 270)]
    public void EachArcadeDifficultyPlaysLevelZeroWithItsSpeedsAndThresholds(int difficulty, float fastest, float slowest, int star1, int star3)
    {
        ToHall();
        GameRun.Do("click HallController.PlayArcadeMode " + difficulty, "wait 2");
        Assert.Equal("GameplayDayTraining", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager.Instance.currentLevel);
        // The arcade run puts its generated training data in level slot 0.
        TrainingData data = GameManager.Instance.levelData[0].trainingData;
        Assert.Equal((star1, star3), (data.points1Stars, data.points3Stars));
        Assert.All(data.shoots, s => Assert.InRange(s.shootTime, fastest, slowest));
        Assert.Equal(10, data.shoots.Length);
    }

    [Fact]
    public void TheArcadeEndReturnsToTheHallAndLeavesTheSavedProfileAlone()
    {
        ToHall();
        string[] saves = Directory.GetFiles(GameRun.DataPath, "*", SearchOption.AllDirectories);
        // Each saved file is keyed by path plus last write ticks; equal strings after the run mean
        // none of these files was written.
        string before = string.Join("|", saves.Select(f => f + File.GetLastWriteTimeUtc(f).Ticks));
        GameRun.Do("click HallController.PlayArcadeMode 0", "wait 2");
        // With no taps the arcade run ends in the failed panel.
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: FailedLevel"));
        Assert.Contains("cinematic End_TRAINING_FAIL", GameRun.Do("wait 3", "show"));
        GameRun.Do("click LevelUIController.LoadHome", "wait 3");
        Assert.Equal("Intenneh", SceneManager.GetActiveScene().name);
        string after = string.Join("|", saves.Select(f => f + File.GetLastWriteTimeUtc(f).Ticks));
        Assert.Equal(before, after);
    }

    [Fact]
    public void ATapEndsTheArcadeEndSceneAndReturnsToTheHall()
    {
        ToHall();
        GameRun.Do("click HallController.PlayArcadeMode 0", "wait 2");
        Gameplay.Until(() => GameRun.Do("show").Contains("panel: FailedLevel"));
        // A tap during the end scene alone takes the player back to the hall, with no LoadHome
        // click.
        GameRun.Do("wait 3", "tap", "wait 5");
        Assert.Equal("Intenneh", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheHallReconnectsWhenTheNetworkAnswersAndWarnsWhenItDoesNot()
    {
        ToHall();
        // Offline, TryToConnect waits and then shows the warning window; once online the same
        // button leads through a scene change back to GameInit.
        Assert.Contains("panel: WarningWindow", GameRun.Do("click HallController.TryToConnect", "wait 10", "show"));
        GameRun.Online();
        GameRun.Do("click HallController.TryToConnect");
        Gameplay.SceneChange();
        Assert.Equal("GameInit", SceneManager.GetActiveScene().name);
        GameRun.Offline();
    }
}
