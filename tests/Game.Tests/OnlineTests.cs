/*
 * Drives the game's start-up scene through GameRun text commands to check consent, the two sign-in
 * paths, how a cloud save is taken or kept against a local one, the fallback when the network
 * stops answering, reminder scheduling and the cross-promotion panel. Every online test first goes
 * through Serve, which starts one loopback HTTP server shared by all tests, and GAME_NET_REDIRECT
 * points the game at it. StartOnline then brings a run to the login options, and ToCampaign clicks
 * a button and waits for the scene change. Each test changes environment variables and the static
 * Png, and Dispose puts them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Consent, sign-in, the cloud copy, the offline fallback and the other online services (GameInit).</summary>
public class OnlineTests : IDisposable
{
    /// <summary>
    /// Every variable a test may set. Dispose restores them by position from _saved, so the two
    /// arrays must stay in the same order.
    /// </summary>
    private static readonly string[] Settings = { "FB_USER", "FB_CANCEL", "GAME_DEVICE_ID", "PLAYFAB_TITLE_DATA", "GAME_NET_REDIRECT" };
    /// <summary>
    /// Read once per test instance, before any test body runs, so the values are the ones in place
    /// before the test.
    /// </summary>
    private readonly string[] _saved = Settings.Select(Environment.GetEnvironmentVariable).ToArray();

    public void Dispose()
    {
        for (int i = 0; i < Settings.Length; i++)
            Environment.SetEnvironmentVariable(Settings[i], _saved[i]);
        // Png is static, so clearing it keeps one test's image from being served to the next.
        // Silent is reset by Serve instead.
        Png = null;
    }

    /// <summary>Runs frames for that much game time, or until the condition holds; returns what they printed.</summary>
    internal static string Run(double seconds, Func<bool> until = null)
    {
        StringBuilder output = new StringBuilder();
        // Counts 30 frames per second of game time, so Run(10) is at most 300 one-frame steps. The
        // condition is checked before each frame, so one that already holds runs none.
        for (int i = 0; i < seconds * 30 && (until == null || !until()); i++)
            output.Append(GameRun.Do("frames 1"));
        return output.ToString();
    }

    /// <summary>
    /// Created on the first Serve and never stopped, so all tests in the process share one listener
    /// and one address.
    /// </summary>
    private static HttpListener _server;
    private static string _address;
    /// <summary>While true the loopback server takes requests and never answers them.</summary>
    internal static volatile bool Silent;
    /// <summary>What the loopback server answers for a path ending in .png (else an empty page).</summary>
    internal static byte[] Png;

    /// <summary>Serves pages on this machine and points the game's network redirect at them.</summary>
    internal static void Serve()
    {
        if (_server == null)
        {
            // Binding to port 0 lets the system pick a free port. The probe is stopped at once so
            // the HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new HttpListener();
            _server.Prefixes.Add("http://" + _address + "/");
            _server.Start();
            new Thread(() =>
            {
                // Background loop, one request at a time. A silent request is never closed, so the
                // caller waits until its own timeout.
                while (true)
                {
                    HttpListenerContext c = _server.GetContext();
                    if (Silent)
                        continue;
                    // A .png path gets the Png bytes when Png is set. Every other request gets an
                    // empty body with the default status.
                    if (c.Request.Url.AbsolutePath.EndsWith(".png") && Png != null)
                        c.Response.OutputStream.Write(Png);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
        // Turns answering back on for each test, since an earlier test may have left Silent set.
        Silent = false;
        Environment.SetEnvironmentVariable("GAME_NET_REDIRECT", _address);
    }

    /// <summary>An online start on the login options, after consent.</summary>
    internal static string StartOnline(string dataPath = null, string store = null)
    {
        Serve();
        string output = GameRun.Start(dataPath, store);
        // A data path that already holds consent from an earlier session skips the consent panel.
        // Clicking AcceptGDPR there would not find it.
        if (!PlayerPrefs.HasKey("GDPR"))
            output += GameRun.Do("click GameInitializer.AcceptGDPR");
        return output + Run(10, () => UnityEngine.Object.FindObjectOfType<GameInitializer>().loginOptions.activeSelf);
    }

    private static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Clicks a GameInitializer button and runs until GameInit has been left for the next scene (at most ten seconds).</summary>
    internal static string ToCampaign(string method)
    {
        // Waiting only for the scene name would return while SceneLoader is still mid-change. The
        // second check waits for the load to finish.
        return GameRun.Do("click GameInitializer." + method) + Run(10, () => Scene != "GameInit" && !SceneLoader.Instance.IsChangingScene());
    }

    [Fact]
    public void ConsentPanelOpensThePolicyAndAcceptingStartsTheConnectionCheck()
    {
        Serve();
        GameRun.Start();
        Assert.Contains("panel: GDPR", GameRun.Do("show"));

        // OpenPolicyURL prints the URL it opens, so the assertion reads it from the command's
        // output.
        Assert.Contains("https://www.company.example/single.php", GameRun.Do("click GameInitializer.OpenPolicyURL"));
        GameRun.Do("click GameInitializer.AcceptGDPR");
        Assert.True(PlayerPrefs.HasKey("GDPR"));
        // Accepting starts the connection check. The login options appear only after it ends,
        // within ten seconds of game time.
        string screen = Run(10, () => UnityEngine.Object.FindObjectOfType<GameInitializer>().loginOptions.activeSelf) + GameRun.Do("show");
        Assert.Contains("panel: LoginOptions", screen);
        Assert.DoesNotContain("panel: GDPR", screen);
        Assert.DoesNotContain("panel: LoadingScreen", screen);
    }

    [Fact]
    public void GuestLoginShowsAnAdThenCharacterCreationAndHomeOnTheNextSession()
    {
        StartOnline();
        string run = ToCampaign("LogAsGuest");
        Assert.Contains("Ad shown: interstitial", run);
        Assert.Equal("CreacionPersonaje", Scene);
        // The guest's entry in the cloud store is keyed by the device id, which GameRun supplies
        // when GAME_DEVICE_ID is unset.
        Assert.Contains("standin-device-0001", File.ReadAllText(Path.Combine(GameRun.DataPath, "cloud.json")));

        // Reusing the first session's data path makes this a returning guest, who skips character
        // creation.
        StartOnline(GameRun.DataPath);
        ToCampaign("LogAsGuest");
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void FacebookLoginOfANewAccountGivesTheGiftAndUploadsTheSave()
    {
        Environment.SetEnvironmentVariable("FB_USER", "ana");
        StartOnline();
        ToCampaign("LogWithFacebook");
        Assert.Equal("CreacionPersonaje", Scene);
        Inventory inv = GameManager.Instance.player.GetInventory();
        // The gift for a new account is one PorDos and one bronze bag, each starting from zero on
        // a fresh run.
        Assert.Equal(1, (int)inv.GetPorDos());
        Assert.Equal(1, (int)inv.GetBronceBags());
        Assert.Equal(Login.Facebook, GameManager.Instance.settings.GetLogType());
        string cloud = File.ReadAllText(Path.Combine(GameRun.DataPath, "cloud.json"));
        Assert.Contains("\"ana\"", cloud);
        // The uploaded save must carry all three sections, which a later session reads back as the
        // cloud copy.
        foreach (string key in new[] { "Data", "Progress", "UnlockedEquip" })
            Assert.Contains("\"" + key + "\":", cloud);
    }

    /// <summary>Device A signs in with Facebook as "ana", names the keeper ANA and saves (uploading); returns the store.</summary>
    private static string CloudCopyFromDeviceA()
    {
        Environment.SetEnvironmentVariable("FB_USER", "ana");
        StartOnline();
        ToCampaign("LogWithFacebook");
        GameManager.Instance.player.SetName("ANA");
        GameManager.Instance.player.AddCoins(500);
        GameManager.Instance.SaveData();
        // Gives the save a few frames to reach the store file before the caller reads it.
        Run(0.2);
        return Path.Combine(GameRun.DataPath, "cloud.json");
    }

    /// <summary>Device B, with a local keeper BEA of its own, signs in as "ana": the conflict panel.</summary>
    private static string ConflictOnDeviceB(string store)
    {
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-b");
        // First run on device B with a fresh data path but the same store. It makes and saves the
        // local keeper before any sign-in.
        GameRun.Start(null, store);
        GameManager.Instance.player.SetName("BEA");
        GameManager.Instance.SaveData();
        // The second session reuses B's data path, so a local save exists and differs from the
        // cloud one, which is what opens the panel.
        StartOnline(GameRun.DataPath, store);
        GameRun.Do("click GameInitializer.LogWithFacebook");
        return Run(10, () => UnityEngine.Object.FindObjectOfType<AccountConflict>().conflictPanel.activeSelf) + GameRun.Do("show");
    }

    [Fact]
    public void ASecondDeviceOnAFirstSessionTakesTheCloudCopy()
    {
        string store = CloudCopyFromDeviceA();
        Environment.SetEnvironmentVariable("GAME_DEVICE_ID", "device-b");
        // A null data path means device B has no local save, so nothing conflicts and the cloud
        // copy is taken without a panel.
        StartOnline(null, store);
        ToCampaign("LogWithFacebook");
        Assert.Equal("Home", Scene);
        Assert.Equal("ANA", GameManager.Instance.player.GetName());
        Assert.Equal(500, (int)GameManager.Instance.player.GetCoins());
    }

    [Fact]
    public void ConflictPanelShowsBothProgressesAndKeepsTheCloudOneWhenChosen()
    {
        string screen = ConflictOnDeviceB(CloudCopyFromDeviceA());
        Assert.Contains("panel: ConflictPanel", screen);
        Assert.Contains("text: Local.name: BEA", screen);
        Assert.Contains("text: Cloud.name: ANA", screen);
        Assert.Contains("text: Cloud.coins: 500", screen);

        // Choosing the cloud copy only opens a warning. The local data is replaced when
        // ApplyChanges is clicked.
        GameRun.Do("click GameInitializer.ChooseCloudData");
        Assert.Contains("panel: ConflictWarning", GameRun.Do("show"));
        ToCampaign("ApplyChanges");
        Assert.Equal("Home", Scene);
        Assert.Equal("ANA", GameManager.Instance.player.GetName());
    }

    [Fact]
    public void ChoosingTheCloudProgressKeepsItsSkin()
    {
        string store = CloudCopyFromDeviceA();
        // On device A, one step of the skin selector moves from skin 0 to skin 1, and leaving the
        // screen saves it.
        GameRun.Do("click Personalizacion.OnNextPielButton", "click Personalizacion.OnExitbutton");
        Run(0.2);
        ConflictOnDeviceB(store);
        GameRun.Do("click GameInitializer.ChooseCloudData");
        ToCampaign("ApplyChanges");
        Assert.Equal(1, new SerializablePlayerData(GameManager.Instance.player).currentEquipation.currentSkin);
    }

    [Fact]
    public void ChoosingTheLocalProgressKeepsItAndUploadsIt()
    {
        string store = CloudCopyFromDeviceA();
        ConflictOnDeviceB(store);
        GameRun.Do("click GameInitializer.ChooseLocalData");
        ToCampaign("ApplyChanges");
        Assert.Equal("Home", Scene);
        Assert.Equal("BEA", GameManager.Instance.player.GetName());
        // Keeping the local progress also writes it to the store file, so BEA replaces ANA there.
        Assert.Contains("BEA", File.ReadAllText(store));
    }

    [Fact]
    public void AServerThatStopsAnsweringFallsBackToTheArcadeWithoutOverwritingTheSave()
    {
        StartOnline();
        GameManager.Instance.player.SetName("KEEP");
        GameManager.Instance.SaveData();
        // From here the server takes requests without answering them, so the connection check on
        // the next start can only time out.
        Silent = true;
        GameRun.Start(GameRun.DataPath);
        // 11.5 s is 345 frames, just past the ten-second limit the start-up waits for the check.
        Run(11.5);
        Assert.Equal("Intenneh", Scene);
        Assert.True(GameManager.Instance.IsArcadeMode());
        // The arcade fallback plays with a player other than the saved one, and the assertions
        // after it show the save file still holds KEEP.
        Assert.NotEqual("KEEP", GameManager.Instance.player.GetName());
        GameManager.Instance.LoadData();
        Assert.Equal("KEEP", GameManager.Instance.player.GetName());
    }

    [Fact]
    public void PausingSchedulesTheRemindersAndResumingCancelsThem()
    {
        GameRun.Start();
        GameManager.Instance.player.GetEnergy().WasteEnergyPoint(1);
        GameManager.Instance.player.SetLastDate(GlobalDateTime.GetOnlineDateTime().AddHours(-5));
        GameRun.Do("pause");
        // Pausing schedules two reminders in this order: when energy is full, and 19 hours, which
        // is a day counted from the last date set five hours back.
        Assert.Equal(new[] { GameManager.Instance.player.GetEnergy().GetTimeToFullCharge(), TimeSpan.FromHours(19) },
            NotificationManager.Scheduled.Select(n => n.Delay));
        GameRun.Do("resume");
        Assert.Empty(NotificationManager.Scheduled);
    }

    /// <summary>A second session (a local save) signed in as guest: Home, with what it printed.</summary>
    private static string HomeAsGuest()
    {
        GameRun.Start();
        GameManager.Instance.SaveData();
        StartOnline(GameRun.DataPath);
        // The extra second lets Home open its panels before show lists them.
        return ToCampaign("LogAsGuest") + Run(1) + GameRun.Do("show");
    }

    [Fact]
    public void ANewFacebookAccountShowsItsGiftInHome()
    {
        GameRun.Start();
        GameManager.Instance.SaveData();
        Environment.SetEnvironmentVariable("FB_USER", "gift");
        StartOnline(GameRun.DataPath);
        // Running GameRun.Start before sign-in gives a local save, so the new account lands in
        // Home, and the gift appears as a panel there.
        string screen = ToCampaign("LogWithFacebook") + GameRun.Do("show");
        Assert.Equal("Home", Scene);
        Assert.Contains("panel: FacebookGift", screen);
    }

    /// <summary>Home, as guest, with the cross-promotion title data enabled or not and its image served as a 4x3 PNG.</summary>
    private static string HomeWithCrossPromotion(bool enabled)
    {
        string file = Path.Combine(Directory.CreateTempSubdirectory("gk-title").FullName, "TitleData.json");
        // Title data values are strings, so the promotion is JSON encoded again as one string
        // inside the title data object.
        string promo = "{\"enabled\":" + (enabled ? "true" : "false") + ",\"id\":\"com.example.other\",\"imageUrl\":\"http://promo.example/promo.png\"}";
        File.WriteAllText(file, JsonConvert.SerializeObject(new Dictionary<string, string> { { "CrossPromotionAndroid", promo } }));
        Environment.SetEnvironmentVariable("PLAYFAB_TITLE_DATA", file);
        // A blank 4×3 texture. Its width is what the panel's sprite must report once the image is
        // fetched from the loopback server.
        Png = new Texture2D(4, 3).EncodeToPNG();
        return HomeAsGuest();
    }

    [Fact]
    public void AnEnabledCrossPromotionFetchesItsImageAndShowsInHome()
    {
        Assert.Contains("panel: CrossPromo", HomeWithCrossPromotion(true));
        Assert.Equal(4, UnityEngine.Object.FindObjectOfType<CrossPromotionPanel>().img.sprite.texture.width);
        // The image is also cached under the data path, named by the promotion id.
        Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "CrossPromotions", "com.example.other.png")));
        GameRun.Do("click CrossPromotionPanel.OnClickCrossPromo");
        Assert.Equal("market://details?id=com.example.other", Application.lastOpenedUrl);
    }

    [Fact]
    public void ADisabledCrossPromotionStaysHidden()
    {
        string screen = HomeWithCrossPromotion(false);
        Assert.Equal("Home", Scene);
        Assert.DoesNotContain("panel: CrossPromo", screen);
    }
}
