/*
 * Runs the settings window. Start reads GameManager's settings into the sliders, toggles, version
 * text, language dropdown and Facebook indicators, and the UI callbacks write changes back.
 * Facebook login is a chain of events. FacebookLogin starts it, and FacebookManager's
 * onFacebookLogin records the login type and, on success, starts a PlayFab login with the access
 * token. PlayFabLoginHandler's onPlayFabLogin then grants a gift for a new account, or compares
 * cloud data with the local player and opens the conflict window. Both handlers are subscribed
 * only while the window is enabled. settings is assigned in Start, so callbacks need Start to have
 * run.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public Slider musicSlider;
    public Slider soundSlider;

    public Toggle muteMusicToggle;
    public Toggle muteSoundToggle;

    public Text musicValue;
    public Text soundValue;

    public Text versionNumber;

    public GameObject fb_on;
    public GameObject fb_off;

    public GameObject facebookLoginPanel;
    public GameObject conflictWindow;

    public GameObject logOutWarning;

    /// <summary>
    /// This is GameManager's own settings object, so each setter changes game-wide state.
    /// </summary>
    private Settings settings;

    public TMP_Dropdown dropdown;

    public PlayFabLoginHandler playFabLogin;


    private bool _buttonsFetched = false;

    public CanvasGeneralController cgc;

    /// <summary>
    /// Raised from both OnEnable and OnDisable, so listeners hear about opening and closing alike.
    /// </summary>
    public static Action onSettingsEnabled;



    void Awake()
    {
        _buttonsFetched = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        settings = GameManager.Instance.settings;

        //Setup music slider
        musicSlider.value = settings.GetMusicVolume();
        musicValue.text = settings.GetMusicVolume().ToString();

        //Setup sound Slider
        soundSlider.value = settings.GetSoundVolume();
        soundValue.text = settings.GetSoundVolume().ToString();

        muteMusicToggle.isOn = settings.GetMuteMusic();
        muteSoundToggle.isOn = settings.GetMuteSound();

        versionNumber.text = Application.version;

        // Any other stored language leaves the dropdown at its current index.
        switch (settings.GetLanguage())
        {
            case "Spanish": dropdown.value = 0; break;
            case "English": dropdown.value = 1; break;
        }
        // Setting value from code does not redraw the caption; refreshing makes it match.
        dropdown.RefreshShownValue();

        //Setup facebook
        if (FacebookManager.Instance.IsUserLogged())
        {
            fb_on.SetActive(true);
            fb_off.SetActive(false);
        }
        else
        {
            fb_off.SetActive(true);
            fb_on.SetActive(false);
        }
    }
    private void OnEnable()
    {
        FacebookManager.onFacebookLogin += OnFacebookLogin;
        PlayFabLoginHandler.onPlayFabLogin += OnPlayFabLogin;

        // The null check avoids invoking an action that has no subscribers.
        if (onSettingsEnabled != null)
            onSettingsEnabled();
    }

    private void OnDisable()
    {
        FacebookManager.onFacebookLogin -= OnFacebookLogin;
        PlayFabLoginHandler.onPlayFabLogin -= OnPlayFabLogin;

        if (onSettingsEnabled != null)
            onSettingsEnabled();
    }
    public void OnMusicSliderChanged(float v)
    {
        // The cast truncates, e.g. 73.9 becomes 73.
        int val = (int)v;
        musicValue.text = val.ToString();
        settings.SetMusicVolume(val);

    }

    public void OnSoundSliderChanged(float v)
    {
        int val = (int)v;
        soundValue.text = v.ToString();
        settings.SetSoundVolume(val);
    }

    public void OnMuteMusicToggleChanged(bool b)
    {
        // Both branches pass b through unchanged.
        if (b)
        {
            settings.SetMuteMusic(b);
        }
        else
        {
            settings.SetMuteMusic(b);
        }
    }

    public void OnMuteSoundToggleChanged(bool b)
    {
        if (b)
        {
            settings.SetMuteSound(b);
        }
        else
        {
            settings.SetMuteSound(b);
        }
    }

    public void OnLanguageChanged()
    {
        // Mirrors the mapping in Start; any index above 1 changes nothing.
        switch (dropdown.value)
        {
            case 0: settings.SetLanguage("Spanish"); break;
            case 1: settings.SetLanguage("English"); break;
        }
    }

    public void RateUs()
    {
        SceneLoader.Instance.ShowLoadingScreen(true);
        Application.OpenURL("market://details?id=com.example.goalkeeper");
    }

    public void FacebookButton()
    {
        // The same button asks to confirm logout when logged in and opens the login panel
        // otherwise.
        if (FacebookManager.Instance.IsUserLogged())
        {
            logOutWarning.SetActive(true);
        }
        else
        {
            facebookLoginPanel.SetActive(true);
        }
    }

    public void LogOutConfirmed()
    {
        // Checked again because the login state can change while the warning is open.
        if (FacebookManager.Instance.IsUserLogged())
        {
            SceneLoader.Instance.ShowLoadingScreen(true);
            FacebookManager.Instance.LogOut();
            logOutWarning.SetActive(false);
        }
    }

    public void FacebookLogin()
    {
        SceneLoader.Instance.ShowLoadingScreen(false);
        FacebookManager.Instance.Login();
        facebookLoginPanel.SetActive(false);
    }

    private void OnFacebookLogin(bool v)
    {
        // The type is written before branching, so a failed login records Guest.
        GameManager.Instance.settings.SetLogType(v ? Login.Facebook : Login.Guest);
        if (v)
        {
            fb_on.SetActive(true);
            fb_off.SetActive(false);

            PlayFabManager.LoginWithFacebook(FacebookManager.Instance.GetCurrentAccessToken(), true);
        }
        else
        {
            fb_on.SetActive(false);
            fb_off.SetActive(true);
            // No PlayFab login follows a failure, so the loading screen is hidden here; on success
            // OnPlayFabLogin hides it.
            SceneLoader.Instance.HideLoadingScreen();
        }
    }

    private void OnPlayFabLogin(string playFabId)
    {
        //Ocultamos el load
        SceneLoader.Instance.HideLoadingScreen();

        // Clearing the flag after the gift keeps later logins from granting it again.
        if (GameManager.Instance.IsNewPlayFabAccount()) //si es nueva la cuenta, damos regalo de conectar y ponemos el flag a false
        {
            GameManager.Instance.player.GiveFacebookGift();
            GameObject.Find("EventSystem").GetComponent<CanvasGeneralController>().ShowFacebookGift();
            GameManager.Instance.SetNewPlayFabAccount(false);
        }
        else if (playFabLogin.HasCloudData())     //si es una cuenta existente, miramos si hay o no conflicto
        {
            //si hay conflicto activamos ventana para escoger una de las dos version y descartar la otra
            if (playFabLogin.GetCloudData() != GameManager.Instance.player)
            {
                // The conflict is flagged on GameManager before the window opens.
                GameManager.Instance.SetConflict();
                conflictWindow.SetActive(true);
            }
            else
            {
                Debug.Log("Progress correctly synchronized");
            }
        }
    }

    public void LoadConflictScene()
    {
        // Loads the GameInit scene by name, which must be in the build's scene list.
        SceneLoader.Instance.LoadScene("GameInit");
    }

    public void SendEmail()
    {
        // Email, Subject, Message
        if (MacroAdsManager.Instance != null)
            MacroAdsManager.Instance.noAdAfterOnPause = true;

        string email = "support@studio.example";
        // The localized subject is followed by a fixed game title.
        string subject = Localization.GetString(
           GameManager.Instance.GameLanguage, "Mail.Subject")
                + " Hero! Save Goalkeeper 2019";

        string body = Localization.GetString(GameManager.Instance.GameLanguage, "Mail.Body")
                + "\n\n\n______________________";
        // Device, OS and version go after a separator line, below the localized body.
        body += "\nSent from: " + SystemInfo.deviceModel + ", " + SystemInfo.operatingSystem;
        body += "\n Game version: " + Application.version;

        // Subject and body are URL-encoded, so their spaces, line breaks and ampersands stay in them.
        UnityEngine.Application.OpenURL("mailto:" + email + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }

    public void CloseSettingsWindow()
    {
        // Runs as a coroutine so the window can wait for its closing animation.
        StartCoroutine(CloseSettingsWindowCR());
    }

    IEnumerator CloseSettingsWindowCR()
    {
        // Uses the Animation on the first child, which must have a clip of this name.
        Animation aux = this.transform.GetChild(0).GetComponent<Animation>();
        aux.Play("ClickEnEstadio");
        // WaitWhile checks every frame, so the window is deactivated only after the clip ends;
        // deactivation then runs OnDisable.
        yield return new WaitWhile(() => aux.isPlaying);
        this.gameObject.SetActive(false);
    }

}
