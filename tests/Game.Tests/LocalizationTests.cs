using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests
{
    private static Text Probe(string key)
    {
        Text text = SceneKit.Make<Text>("Probe");
        text.text = key;
        text.gameObject.AddComponent<AutoLocalizingText>();
        Engine.Step();
        return text;
    }

    [Fact]
    public void TheLoadingScreenShowsATranslatedTip()
    {
        GameRun.Start();
        string screen = GameRun.Do("click GameInitializer.AcceptGDPR", "frames 5", "show");
        string tip = screen.Split('\n').First(l => l.StartsWith("text: Tip: ")).Substring(11);
        Assert.Contains(tip, Enumerable.Range(0, 5).Select(i => Localization.GetString("English", "Tips.Tip" + i)));
    }

    [Fact]
    public void ChangingTheLanguageInSettingsTranslatesAtOnceAndIsKept()
    {
        GameRun.StartIn("Home");
        Text probe = Probe("Label.Season");
        Assert.Equal("Season", probe.text);

        SettingsManager settings = Object.FindObjectOfType<CanvasGeneralController>().generalCanvas.GetComponentInChildren<SettingsManager>(true);
        settings.gameObject.SetActive(true);
        GameRun.Do("frames 1");
        settings.dropdown.value = 0;
        GameRun.Do("click SettingsManager.OnLanguageChanged");
        Assert.Equal("Temporada", probe.text);

        GameManager.Instance.SaveData();
        GameRun.StartIn("Home", GameRun.DataPath);
        Assert.Equal("Temporada", Probe("Label.Season").text);
    }

    [Fact]
    public void AKeyMissingFromTheFileShowsTheKey()
    {
        GameRun.Start();
        Assert.Equal("No.Such.Key", Probe("No.Such.Key").text);
        Assert.Equal("Season", Localization.GetString("Klingon", "Label.Season"));
    }
}
