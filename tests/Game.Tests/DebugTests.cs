/*
 * Presses DebugHelper and LevelManager debug buttons through GameRun and checks what each one
 * changes: energy, the overlay, unlocked levels, the shot trail, the pitch material and the debug
 * level's shots. Gameplay helpers start levels and advance to the next shot, and the debug-level
 * theory runs online and goes back offline in its finally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DebugTests
{
    [Fact]
    public void AddEnergyFillsTheEnergyAndSwitchDebugTogglesTheOverlay()
    {
        GameRun.Start();
        GameRun.Do("click DebugHelper.AddEnergy");
        Assert.Equal(30, GameManager.Instance.player.GetEnergy().GetEnergy());
        // SwitchDebug flips the overlay, so the second press hides the fpsCounter panel that the
        // first press showed.
        Assert.Contains("panel: fpsCounter", GameRun.Do("click DebugHelper.SwitchDebug", "show"));
        Assert.DoesNotContain("panel: fpsCounter", GameRun.Do("click DebugHelper.SwitchDebug", "show"));
    }

    [Fact]
    public void UnlockEverythingOpensEveryLevelAndRefreshesTheSeasons()
    {
        GameRun.StartIn("Home");
        GameRun.Do("click DebugHelper.UnlockEverything");
        // After UnlockEverything the first locked level is 100, and the tuple checks two
        // GetStarsInLevel readings, 3 and 0, in one assertion.
        Assert.Equal(100, (int)GameManager.Instance.player.GetFirstLockedLevel());
        Assert.Equal((3, 0), (GameManager.Instance.player.GetStarsInLevel(19, 4), GameManager.Instance.player.GetStarsInLevel(19, 5)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UseQuesitoGivesTheNextTrainingShotItsTimingTrail()
    {
        Gameplay.Start(2, "GameplayDayTraining");
        GameRun.Do("click DebugHelper.UseQuesito");
        Gameplay.NextShotIn(PARADA.TOO_SOON);
        Assert.True(UnityEngine.Object.FindObjectOfType<BallRendererController>().feedbackTrail.enabled);
    }

    [Fact]
    public void ChangeGrassMaterialCyclesThePitchMaterialsAndNamesTheShader()
    {
        Gameplay.Start(10, "GameplayNightMatch");
        Material[] materials = DebugHelper.Instance.testMaterials;
        MeshRenderer grass = GameObject.Find("GoalKeeper_Prop_NewSoccerField").GetComponent<MeshRenderer>();
        Assert.Equal(materials[0], grass.sharedMaterial);
        Assert.DoesNotContain("ShaderName", GameRun.Do("show"));
        // The shader name appears only once the debug overlay is on.
        GameRun.Do("click DebugHelper.SwitchDebug");
        // Clicks wrap around: with three materials, i runs 1, 2, 3 and the expected index runs 1,
        // 2, 0, so the last click returns to the first material.
        for (int i = 1; i <= materials.Length; i++)
        {
            string shown = GameRun.Do("click DebugHelper.ChangeGrassMaterial", "show");
            Assert.Equal(materials[i % materials.Length], grass.sharedMaterial);
            Assert.Contains(materials[i % materials.Length].shader.name, shown);
        }
    }

    /// <summary>
    /// Read again at each use, so it always gives the level's current shot.
    /// </summary>
    private static ShootInfo Shot => Gameplay.Level.GetCurrentShoot();

    /// <summary>
    /// The debug level from Home plays in the mode of the last level (a new player's training, or a
    /// match left through the pause panel): the chosen shot, saved and rated, then two random ones.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheDebugLevelFromHomeKicksTheChosenShotAndRandomOnes(bool afterAMatch)
    {
        // Online for the whole run; the finally puts the game back offline for later tests.
        GameRun.Online();
        try
        {
            GameRun.StartInHome(p =>
            {
                for (int level = 3; level <= 5; level++)
                    p.SetLevelStar(0, level, 3);
            });
            if (afterAMatch)
            {
                GameRun.Do("click LevelSelectUIController.LoadLevelInfo 10", "click LevelSelectUIController.LoadSelectedLevel");
                Gameplay.Until(() => SceneManager.GetActiveScene().name == "GameplayNightMatch");
                GameRun.Do("wait 3", "click LevelUIController.PauseGame", "click LevelUIController.LoadHome");
                Gameplay.Until(() => SceneManager.GetActiveScene().name == "Home");
                GameRun.Do("wait 3");
            }
            GameRun.Do("click LevelSelectUIController.LoadDebugLevel");
            Gameplay.Until(() => SceneManager.GetActiveScene().name == "ULTIMATEDEBUG");
            GameRun.Do("wait 3");
            // The debug level takes the mode of the last level played: training for a new player,
            // not training after the match.
            Assert.Equal(!afterAMatch, LevelManager.IsTraining());

            GameRun.Do("pick DropdownTipo BICICLETA", "pick DropdownEfecto ROBERTOCARLOS", "click LevelManager.SetTargetDebug 7",
                "pick DropdownPosicion MID_CENTER", "click LevelManager.Tirar");
            Gameplay.NextShotIn(PARADA.TOO_SOON);
            // SetTargetDebug 7 gives the TOP_LEFT target, and the chosen shot keeps a time of 2.
            Assert.Equal((SHOOT_TYPE.BICICLETA, EFFECT_TYPE.ROBERTOCARLOS, GOAL_TARGET.TOP_LEFT, INIT_POSITION.MID_CENTER),
                (Shot.GetShootType(), Shot.GetEffect(), Shot.GetTarget(), Shot.GetInitPosition()));
            Assert.Equal(2f, Shot.GetTime());
            Assert.Contains("text: TextTarget: 7", GameRun.Do("show"));
            // A PERFECT tap on the chosen shot shows +30 save points and is stored as the last
            // rating.
            Assert.Contains("text: SavePoints: +30!", Gameplay.Tap(PARADA.PERFECT, nextShot: false));
            Assert.Equal(PARADA.PERFECT, PointsManager.GetLastParada());

            GameRun.Do("click GKAnimationManager.SwitchAutomaticJump", "click LevelManager.TirarRandom");
            Gameplay.NextShotIn(PARADA.TOO_SOON);
            // After automatic jump is switched, a random shot aims far with a time between 1.5 and
            // 3, and the keeper's GoalTarget animator value matches the shot's target.
            Assert.Equal(TARGET_TYPE.FAR, Shot.GetTargetType());
            Assert.InRange(Shot.GetTime(), 1.5f, 3f);
            GKAnimationManager keeper = UnityEngine.Object.FindObjectOfType<GKAnimationManager>();
            Assert.Equal((float)Shot.GetTarget(), keeper.myAnim.GetFloat("GoalTarget"));
            // Two more random shots, with waits around them, must run without exceptions.
            GameRun.Do("wait 4", "click LevelManager.TirarRandom", "wait 4");
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            GameRun.Offline();
        }
    }
}
