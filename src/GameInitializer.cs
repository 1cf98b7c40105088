using System.Collections;
using UnityEngine;

/// <summary>
/// Startup flow: privacy consent, then login, then cloud/local conflict resolution, ending in the
/// campaign or, without a connection, in arcade mode.
/// </summary>
public class GameInitializer : MonoBehaviour
{
    public PlayFabLoginHandler playFabLogin;
    public GameObject loginOptions;
    public GameObject facebookLoginPanel;
    public GameObject gdpr;

    public AccountConflict conflict;
    private bool _localChosen;

    private bool _checkingConnection;
    private float _timeOut = 10f;
    private float _timeCheck;

    public RenderToTexture localName;
    public EquiparPortero localEquip;

    private void OnEnable()
    {
        PlayFabLoginHandler.onPlayFabLogin += UserLogged;
        PlayFabLoginHandler.onPlayFabError += UserDisconnected;
    }

    private void OnDisable()
    {
        PlayFabLoginHandler.onPlayFabLogin -= UserLogged;
        PlayFabLoginHandler.onPlayFabError -= UserDisconnected;
    }

    /// <summary>
    /// Every exit from this wait must clear _checkingConnection, or Update will treat it as a
    /// timeout after _timeOut seconds and switch to arcade mode.
    /// </summary>
    private void InitConnectionCheck()
    {
        //Check internet connection
        StartCoroutine(Utils.CheckInternetConnection(() =>
        {
            // A success that arrives after Update's timeout or the failure branch has cleared the
            // flag is ignored, so only one outcome runs.
            if (_checkingConnection)
            {
                GameManager.Instance.LoadData();
                if (GameManager.Instance.settings.GetLogType() == Login.Facebook)
                {
                    FacebookManager.onFacebookLogin += OnFacebookLogin;
                    FacebookManager.Instance.Login();
                }
                else if (GameManager.Instance.settings.GetLogType() == Login.Guest)
                {
                    playFabLogin.PlayFabLogin();
                }
                else
                {
                    loginOptions.SetActive(true);
                    // Waiting for the player to pick a login option is not a connection wait, so
                    // the timeout is stopped here.
                    _checkingConnection = false;
                    SceneLoader.Instance.HideLoadingScreen();
                }
            }
        }, () =>
        {
            _checkingConnection = false;
            UserDisconnected();
        }));

        _checkingConnection = true;
        _timeCheck = Time.time;
    }

    private void Start()
    {
        // With a conflict already pending, consent and login are skipped and the conflict panel is
        // shown at once.
        if (!GameManager.Instance.IsPlayFabConflict())
        {
            loginOptions.SetActive(false);
            SceneLoader.Instance.ShowLoadingScreen(false);

            //Init connection checking
            if (PlayerPrefs.HasKey("GDPR"))
            {
                InitConnectionCheck();
            }
            else
            {
                _checkingConnection = false;
                //Turn-off loading screen
                SceneLoader.Instance.HideLoadingScreen();

                gdpr.SetActive(true);
            }
        }
        else
        {
            //Show accountant conflict
            conflict.FillProgress(GameManager.Instance.player, playFabLogin.GetCloudData());
            conflict.ShowPanel();
        }
    }

    private void OnFacebookLogin(bool valid)
    {
        // Unsubscribe before anything else so a later Facebook login from the button does not run
        // this handler twice.
        FacebookManager.onFacebookLogin -= OnFacebookLogin;
        _checkingConnection = false;
        if (valid)
        {
            //Reset the checkConnection timer
            _timeCheck = Time.time;
            // Re-arms the timeout with a fresh window for the PlayFab login that follows.
            _checkingConnection = true;
            //Show loading screen
            SceneLoader.Instance.ShowLoadingScreen(true);

            GameManager.Instance.settings.SetLogType(Login.Facebook);

            playFabLogin.PlayFabLogin();
        }
        else
        {
            // A failed Facebook login clears the stored login type, so the next start shows the
            // options instead of retrying Facebook.
            GameManager.Instance.settings.SetLogType(Login.NoLog);
            loginOptions.SetActive(true);
            //Turn-off loading screen
            SceneLoader.Instance.HideLoadingScreen();
        }
    }

    public void AcceptGDPR()
    {
        PlayerPrefs.SetInt("GDPR", 1);
        gdpr.SetActive(false);
        SceneLoader.Instance.ShowLoadingScreen(true);

        InitConnectionCheck();
    }

    public void ChooseCloudData()
    {
        _localChosen = false;
        conflict.ShowWarning();
        conflict.ChooseCloud();
    }

    public void ChooseLocalData()
    {
        _localChosen = true;
        conflict.ShowWarning();
        conflict.ChooseLocal();
    }

    /// <summary>
    /// _localChosen is false when cloud was picked: cloud overwrites local data and the name
    /// texture is rewritten before loading. Otherwise local data is saved as is.
    /// </summary>
    public void ApplyChanges()
    {
        if (!_localChosen)
        {
            GameManager.Instance.LoadFromCloud(playFabLogin.GetCloudData());

            localEquip.CambiarNombre(GameManager.Instance.player.GetName());
            localEquip.CambiarDorsal(GameManager.Instance.player.GetNumber().ToString());

            StartCoroutine(LoadCampaignAfterWritingRT());
        }
        else
        {
            GameManager.Instance.SaveData();
            LoadCampaignMode();
        }
    }

    /// <summary>
    /// After login, cloud data on a first session is taken without asking. On later sessions the
    /// player is only asked when cloud and local data differ.
    /// </summary>
    private void UserLogged(string id)
    {
        _checkingConnection = false;
        //If the player got cloud saved data
        if (playFabLogin.HasCloudData())
        {
            //If it's the player's first session
            if (GameManager.Instance.IsFirstSession())
            {
                //If we can not find saved progress from the guest account
                GameManager.Instance.LoadFromCloud(playFabLogin.GetCloudData());

                localEquip.CambiarNombre(GameManager.Instance.player.GetName());
                localEquip.CambiarDorsal(GameManager.Instance.player.GetNumber().ToString());

                StartCoroutine(LoadCampaignAfterWritingRT());
            }
            else //We ask for what progress to load
            {
                if (playFabLogin.GetCloudData() != GameManager.Instance.player)
                {
                    //Turn-off loading screen
                    SceneLoader.Instance.HideLoadingScreen();

                    conflict.FillProgress(GameManager.Instance.player, playFabLogin.GetCloudData());
                    conflict.ShowPanel();
                }
                else //Cloud data is the same as local data, load the campaign
                    LoadCampaignMode();
            }
        }
        else //If it's our first time in
        {
            // The gift is only given on an account PlayFab reports as new and without cloud data.
            if (GameManager.Instance.IsNewPlayFabAccount())
            {
                GameManager.Instance.player.GiveFacebookGift();
            }

            LoadCampaignMode();
        }
    }

    private void LoadCampaignMode()
    {
        GameManager.Instance.SetArcadeMode(false);
        StartCoroutine(LoadCampaignAfterAdCR());
    }

    /// <summary>
    /// The scene change happens only inside the interstitial callback, after the ads manager
    /// reports it is initialized.
    /// </summary>
    private IEnumerator LoadCampaignAfterAdCR()
    {
        //Wait until the ads manager has been initialized
        yield return new WaitWhile(() => MacroAdsManager.Instance.IsInitialized() == false);

        //Play Interstitial
        MacroAdsManager.Instance.ShowInterstitialWithCallback(() =>
        {
            //Load next scene
            if (GameManager.Instance.IsFirstSession() && GameManager.Instance.player.GetFirstLockedLevel() < 2)
            {
                SceneLoader.Instance.LoadScene("CreacionPersonaje");
            }
            else
            {
                SceneLoader.Instance.LoadScene("Home");
            }
        });
    }

    /// <summary>
    /// Offline fallback with a blank profile. SceneLoader skips SaveData in arcade mode, so this
    /// profile does not replace the saved one.
    /// </summary>
    private void UserDisconnected()
    {
        // Also the PlayFab login error handler, so the connection wait ends here too.
        _checkingConnection = false;
        //Load Arcade
        GameManager.Instance.player = new PlayerData();
        GameManager.Instance.SetArcadeMode(true);
        SceneLoader.Instance.LoadScene("Intenneh");
    }

    /// <summary>
    /// Callback for Guest Login button
    /// </summary>
    public void LogAsGuest()
    {
        //Reset the checkConnection timer
        _timeCheck = Time.time;
        _checkingConnection = true;

        //Show loading screen
        SceneLoader.Instance.ShowLoadingScreen(true);
        loginOptions.SetActive(false);

        playFabLogin.PlayFabLogin();
    }

    /// <summary>
    /// Callback for Facebook Login button
    /// </summary>
    public void LogWithFacebook()
    {
        // Passing false keeps the loading screen up when focus returns from the Facebook login,
        // since OnApplicationFocus only hides it when hideOnReturn is true.
        facebookLoginPanel.SetActive(false);
        //Reset the checkConnection timer
        _timeCheck = Time.time;
        _checkingConnection = true;
        //Show loading screen
        SceneLoader.Instance.ShowLoadingScreen(false);
        loginOptions.SetActive(false);
        FacebookManager.onFacebookLogin += OnFacebookLogin;
        FacebookManager.Instance.Login();
    }

    /// <summary>
    /// Callback for "What it is Facebook" button
    /// </summary>
    public void ShowFacebookLoginPanel()
    {
        facebookLoginPanel.SetActive(true);
    }

    // Corrutina temporal para resolver una race-condition interna de Unity con
    // cosas que no tienen realmente que ver con nosotros :D
    private IEnumerator LoadCampaignAfterWritingRT()
    {
        // Esperar a que el RT esté listo y pasar a cargar la escena
        yield return null;
        // The local model takes the chosen profile's skin first, since Guardar writes the model's skin.
        localEquip.ChangeSkin(GameManager.Instance.player.GetCurrentEquipation().GetSkin());
        localEquip.Guardar();
        yield return null;

        LoadCampaignMode();
    }

    /// <summary>
    /// Example: a check started at Time.time 3.0 gives up just after 13.0 (_timeOut 10 s) and falls
    /// back to arcade mode.
    /// </summary>
    private void Update()
    {
        if (_checkingConnection && Time.time - _timeCheck > _timeOut)
        {
            _checkingConnection = false;
            //Turn off loading screen
            SceneLoader.Instance.HideLoadingScreen();
            UserDisconnected();
        }
    }

    public void OpenPolicyURL()
    {
        // hideOnReturn true hides the loading screen again when focus returns from the browser.
        SceneLoader.Instance.ShowLoadingScreen(true);
        Application.OpenURL("https://www.company.example/single.php");
    }
}
