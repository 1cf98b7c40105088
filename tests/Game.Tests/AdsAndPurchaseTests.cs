/*
 * Drives the game through GameRun and OnlineTests to check when ads appear and what they pay, and
 * that purchases grant nothing without payment or a valid receipt. Ad outcomes come from static
 * switches on RewardBasedVideoAd and from the run-wide tally in MobileAds.ShownAds. Tests
 * therefore compare counts against a value taken first, and Dispose resets the switches and the
 * redirect variable after each test.
 */
using System;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Interstitial and rewarded ads (MacroAdsManager) and real-money purchases (IAPManager).</summary>
public class AdsAndPurchaseTests : IDisposable
{
    /// <summary>
    /// Read when the test object is built, so Dispose can write back what the variable held before
    /// this test ran.
    /// </summary>
    private readonly string _redirect = Environment.GetEnvironmentVariable("GAME_NET_REDIRECT");

    public void Dispose()
    {
        // These switches are static, so if one were left on it would spoil the rewarded ads of
        // every later test.
        RewardBasedVideoAd.SimulateIncomplete = false;
        RewardBasedVideoAd.SimulateNoFill = false;
        Environment.SetEnvironmentVariable("GAME_NET_REDIRECT", _redirect);
    }

    /// <summary>
    /// ShownAds spans the whole run, so tests take a count first and compare the difference.
    /// </summary>
    private static int Interstitials => MobileAds.ShownAds.Count(a => a == "interstitial");

    /// <summary>What finishing a level tells the scene loader (MatchSimulation/TrainingSimulation.AddLevelPlayed), then a scene change.</summary>
    private static void FinishLevelAndChangeScene()
    {
        // Reflection calls the non-public AddLevelPlayed on the live SceneLoader, as finishing a
        // level does.
        typeof(SceneLoader).GetMethod("AddLevelPlayed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(SceneLoader.Instance, null);
        SceneLoader.Instance.LoadScene("Home");
        // Runs the game until SceneLoader no longer reports a scene change.
        OnlineTests.Run(10, () => !SceneLoader.Instance.IsChangingScene());
    }

    [Fact]
    public void AnInterstitialPlaysBeforeEverySecondLevelChange()
    {
        OnlineTests.Serve();
        GameRun.StartInHome();
        int before = Interstitials;
        FinishLevelAndChangeScene();
        // Starting from a count n, the first finished level leaves it at n and the second brings
        // it to n + 1.
        Assert.Equal(before, Interstitials);
        FinishLevelAndChangeScene();
        Assert.Equal(before + 1, Interstitials);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithNoAdsNeitherTheCampaignNorTheLevelChangesShowAnInterstitial()
    {
        GameRun.Start();
        // Saved before the online start, which loads the player from GameRun.DataPath.
        GameManager.Instance.player.SetNoAds(true);
        GameManager.Instance.SaveData();
        OnlineTests.StartOnline(GameRun.DataPath);
        int before = Interstitials;
        OnlineTests.ToCampaign("LogAsGuest");
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        FinishLevelAndChangeScene();
        FinishLevelAndChangeScene();
        Assert.Equal(before, Interstitials);
    }

    [Fact]
    public void TheRewardedOfferGivesADiamondPerAdUntilThreeAds()
    {
        PlayerData p = GameRun.StartInHome();
        string screen = GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1", "show");
        Assert.Equal(1, (int)p.GetDiamonds());
        // Each tap plays one ad and pays one diamond, so after the first tap diamonds read 1 and
        // the counter reads 1/3.
        Assert.Contains("text: AdsUsed: 1/3", screen);
        string third = GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1", "click CanvasGeneralController.RewardedOffer", "wait 1");
        Assert.Contains("Firebase event: VideosDailyComplete {NumNivel=" + (int)p.GetFirstLockedLevel() + "}", third);
        // Counted after the third ad: the fourth tap plays nothing, shows the notice and leaves
        // diamonds at 3.
        int ads = MobileAds.ShownAds.Count;
        screen = GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1", "show");
        Assert.Contains("text: NotificationText: No more videos today.", screen);
        Assert.Equal(3, (int)p.GetDiamonds());
        Assert.Equal(ads, MobileAds.ShownAds.Count);
    }

    [Fact]
    public void TheEnergyAdGivesOneEnergy()
    {
        PlayerData p = GameRun.StartInHome(q => q.GetEnergy().WasteEnergyPoint(2));
        GameRun.Do("click CanvasGeneralController.RewardedForEnergy", "wait 1");
        // Two points spent and one given back leave 4, so this player starts at 5.
        Assert.Equal(4, p.GetEnergy().GetEnergy());
        Assert.DoesNotContain("panel: LoadingScreen", GameRun.Do("show"));
    }

    [Fact]
    public void AtZeroEnergyAnAdPlaysTheLevel()
    {
        OnlineTests.Serve();
        PlayerData p = GameRun.StartInHome(q => q.GetEnergy().SetEnergy(0));
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1", "click LevelSelectUIController.LoadLevelInfo 2",
            "click LevelSelectUIController.PlayRewardedLevelAd", "wait 0.2");
        // Energy stays at 0 because the ad pays for the level, which then loads the training
        // scene.
        Assert.Equal(0, p.GetEnergy().GetEnergy());
        OnlineTests.Run(10, () => SceneManager.GetActiveScene().name != "Home");
        Assert.Equal("GameplayDayTraining", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnAdClosedEarlyShowsTheNoticeAndGivesNothing()
    {
        PlayerData p = GameRun.StartInHome();
        RewardBasedVideoAd.SimulateIncomplete = true;
        string screen = GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1", "show");
        Assert.Contains("text: NotificationText: Watch the whole video to get the reward.", screen);
        // An ad closed early pays nothing and does not count toward the daily ads.
        Assert.Equal(0, (int)p.GetDiamonds());
        Assert.Equal(0, p.GetAdsUsed());
    }

    [Fact]
    public void WithNoFillTheWatchedAdRewardsAndTheNextTapEndsWithTheNotice()
    {
        PlayerData p = GameRun.StartInHome();
        RewardBasedVideoAd.SimulateNoFill = true;
        // The loaded ad plays; loading the next one fails.
        GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1");
        string screen = GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1", "show");
        // The second tap finds no ad, ends with the early-close notice and does not leave the
        // loading panel up.
        Assert.Contains("text: NotificationText: Watch the whole video to get the reward.", screen);
        Assert.DoesNotContain("panel: LoadingScreen", screen);
        RewardBasedVideoAd.SimulateNoFill = false;
        GameRun.Do("click CanvasGeneralController.RewardedOffer", "wait 1");
        // Once fill is back, one more tap pays: 1 diamond from the first ad plus 1 from this one
        // gives 2.
        Assert.Equal(2, (int)p.GetDiamonds());
    }

    [Fact]
    public void AShowLeftByASceneChangeRunsNoCallbacksBesideTheNextOnes()
    {
        PlayerData p = GameRun.StartInHome();
        GameRun.Do("click CanvasGeneralController.RewardedOffer");
        SceneManager.LoadScene("Home");
        GameRun.Do("frames 1", "click CanvasGeneralController.RewardedOffer", "wait 1");
        // One ad and one diamond in all: the show left open by the reload paid nothing and threw
        // nothing.
        Assert.Equal(1, p.GetAdsUsed());
        Assert.Equal(1, (int)p.GetDiamonds());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheMiniShopShowsTheStorePricesAndAnUnpaidPurchaseGivesNothing()
    {
        GameRun.Start();
        GameManager.Instance.currentLevel = 10;
        SceneManager.LoadScene("GameplayNightMatch");
        GameRun.Do("frames 3");
        string shop = GameRun.Do("click LevelUIController.AcceptRepeatEvent", "show");
        for (int i = 1; i <= 4; i++)
            Assert.Contains("text: Price" + i + ": " + StandInStore.PlaceholderPrice, shop);

        // The loading panel shows right after the buy; two frames later the store has reported no
        // payment and the panel is gone.
        Assert.Contains("panel: LoadingScreen", GameRun.Do("click LevelUIController.TryBuyProduct 0", "show"));
        string after = GameRun.Do("frames 2", "show");
        Assert.Contains("Store: no payment for billetes_1", after);
        Assert.DoesNotContain("panel: LoadingScreen", after);
        Assert.Equal(0, (int)GameManager.Instance.player.GetDiamonds());
    }

    [Fact]
    public void APaidPurchaseIsStillRefusedByTheReceiptCheck()
    {
        PlayerData p = GameRun.StartInHome();
        // The player's whole string form is kept, so any change to the player at all fails the
        // test.
        string before = p.ToString();
        StandInStore.MarkNextPurchasePaid();
        string output = GameRun.Do("click CanvasGeneralController.OpenTienda 0", "wait 1", "click TiendaController.BuyPack 0", "frames 2");
        Assert.Contains("Invalid receipt, not unlocking content", output);
        Assert.Equal(before, p.ToString());
        Assert.False(p.GetNoAds());
        Assert.DoesNotContain(FirebaseAnalytics.LoggedEvents, e => e.StartsWith("Purchase"));
    }
}
