/*
 * Checks the localization lookup and the CSV row parser it depends on: a loading-screen tip comes
 * from the translated strings, an unknown key comes back as itself, an unknown language falls back
 * to English text, and a quoted comma is kept inside one field.
 */
using System.Linq;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void TheLoadingScreenShowsATranslatedTip()
    {
        GameRun.Start();
        string screen = GameRun.Do("click GameInitializer.AcceptGDPR", "frames 5", "show");
        // "text: Tip: " is 11 characters long, so Substring(11) leaves only the tip, which must
        // match one of the five English tips Tips.Tip0 to Tips.Tip4.
        string tip = screen.Split('\n').First(l => l.StartsWith("text: Tip: ")).Substring(11);
        Assert.Contains(tip, Enumerable.Range(0, 5).Select(i => Localization.GetString("English", "Tips.Tip" + i)));
    }

    [Fact]
    public void AKeyMissingFromTheFileShowsTheKey()
    {
        GameRun.Start();
        Assert.Equal("No.Such.Key", Localization.GetString("English", "No.Such.Key"));
        // "Klingon" is not a language in the file, yet the key still resolves to the English
        // "Season".
        Assert.Equal("Season", Localization.GetString("Klingon", "Label.Season"));
    }

    [Fact]
    public void AQuotedCommaIsOneField()
    {
        // The quotes around the middle field are removed and its comma is kept, so the row splits
        // into three fields, not four.
        Assert.Equal(new[] { "a", ",", "d" }, new CsvRow("a,\",\",d"));
    }
}
