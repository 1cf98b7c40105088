/*
 * Starts the game through GameRun and checks the first launch: the consent panel in GameInit with
 * no loading scene, the offline fallback to the hall scene after accepting it, and default
 * settings when the Settings file is empty. Each test calls GameRun.Start before any GameRun.Do
 * command.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsTheConsentPanelWithTheLoadingScreenHidden()
    {
        GameRun.Start();
        string screen = GameRun.Do("show");
        Assert.Contains("scene: GameInit", screen);
        Assert.Contains("panel: GDPR", screen);
        Assert.DoesNotContain("LoadingScene", screen);
        Assert.DoesNotContain("LoadingScreen", screen);
    }

    [Fact]
    public void AcceptingConsentWithNoNetworkFallsBackToTheArcadeHall()
    {
        GameRun.Start();
        GameRun.Do("click GameInitializer.AcceptGDPR", "wait 12");
        Assert.Equal("Intenneh", SceneManager.GetActiveScene().name);
        Assert.True(PlayerPrefs.HasKey("GDPR"));
        Assert.True(GameManager.Instance.IsArcadeMode());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AnEmptySettingsFileStartsWithDefaultSettings()
    {
        string data = Directory.CreateTempSubdirectory("gk-data").FullName;
        // The Settings file exists but holds nothing; start still shows consent, keeps English and
        // logs no exception.
        File.WriteAllText(Path.Combine(data, "Settings"), "");
        GameRun.Start(data);
        Assert.Contains("panel: GDPR", GameRun.Do("show"));
        Assert.Equal("English", GameManager.Instance.GameLanguage);
        Assert.Empty(Engine.Exceptions);
    }
}
