using System;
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
        Assert.Equal(30, (int)GameManager.Instance.player.GetEnergy().GetEnergy());
        Assert.Contains("panel: fpsCounter", GameRun.Do("click DebugHelper.SwitchDebug", "show"));
        Assert.DoesNotContain("panel: fpsCounter", GameRun.Do("click DebugHelper.SwitchDebug", "show"));
    }

    [Fact]
    public void UnlockEverythingOpensEveryLevelAndRefreshesTheSeasons()
    {
        GameRun.StartIn("Home");
        GameRun.Do("click DebugHelper.UnlockEverything");
        Assert.Equal(100, (int)GameManager.Instance.player.GetFirstLockedLevel());
        Assert.Equal((3, 0), (GameManager.Instance.player.GetStarsInLevel(19, 4), GameManager.Instance.player.GetStarsInLevel(19, 5)));
        Assert.DoesNotContain(Engine.Exceptions, e => e.StackTrace.Contains("DebugHelper"));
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
        for (int i = 1; i <= materials.Length; i++)
        {
            string shown = GameRun.Do("click DebugHelper.ChangeGrassMaterial", "show");
            Assert.Equal(materials[i % materials.Length], grass.sharedMaterial);
            Assert.Contains(materials[i % materials.Length].shader.name, shown);
        }
    }

    private static ShootInfo Shot => Gameplay.Level.GetCurrentShoot();

    [Fact]
    public void TheDebugLevelKicksTheChosenShot()
    {
        Gameplay.Start(10, "ULTIMATEDEBUG");
        GameRun.Do("click LevelManager.SetTiroDebug 9", "click LevelManager.SetEfectoDebug 3", "click LevelManager.SetTargetDebug 7",
            "click LevelManager.SetInitPositionDebug 4", "click LevelManager.Tirar");
        Gameplay.NextShotIn(PARADA.TOO_SOON);
        Assert.Equal((SHOOT_TYPE.BICICLETA, EFFECT_TYPE.ROBERTOCARLOS, GOAL_TARGET.TOP_LEFT, INIT_POSITION.MID_CENTER),
            (Shot.GetShootType(), Shot.GetEffect(), Shot.GetTarget(), Shot.GetInitPosition()));
        Assert.Equal(2f, Shot.GetTime());
        Assert.Contains("text: TextTarget: 7", GameRun.Do("show"));
    }

    [Fact]
    public void TirarRandomKicksARandomShotAndTheAutomaticKeeperAimsAtIt()
    {
        Gameplay.Start(10, "ULTIMATEDEBUG");
        GameRun.Do("click GKAnimationManager.SwitchAutomaticJump", "click LevelManager.TirarRandom");
        Gameplay.NextShotIn(PARADA.TOO_SOON);
        Assert.Equal(TARGET_TYPE.FAR, Shot.GetTargetType());
        Assert.InRange(Shot.GetTime(), 1.5f, 3f);
        GKAnimationManager keeper = UnityEngine.Object.FindObjectOfType<GKAnimationManager>();
        Assert.Equal((float)Shot.GetTarget(), keeper.myAnim.GetFloat("GoalTarget"));
    }

    [Fact]
    public void TheTopBarCheatAddsCoinsAndDiamonds()
    {
        GameRun.StartIn("Home");
        PlayerData player = GameManager.Instance.player;
        int coins = player.GetCoins(), diamonds = player.GetDiamonds();
        GameRun.Do("click TopBarControl.DalnerixSoyRico");
        Assert.Equal((coins + 500000, diamonds + 500000), ((int)player.GetCoins(), (int)player.GetDiamonds()));
    }
}
