/*
 * Persistent singleton that runs scene changes behind a fading loading canvas and also shows a
 * plain loading spinner and notification messages. LoadScene fades the canvas in. ChangeScene
 * saves progress and, outside arcade mode, checks the internet connection before LoadSceneAsync,
 * which may first play an interstitial ad and then loads the scene while filling the bar. When the
 * new scene arrives, OnSceneLoaded starts SceneHasLoaded, which fades the canvas out and clears
 * _changingScene. A failed or timed-out connection check sends the player to the Intenneh scene
 * instead.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    private static SceneLoader instance;
    public static SceneLoader Instance { get { return instance; } private set { instance = value; } }

    public Image loadingBar;
    public Canvas loadingCanvas;
    public GameObject loadingScene;
    public GameObject loadingScreen;
    public GameObject english;
    public GameObject spanish;
    public GameObject notificationPanel;
    public TextMeshProUGUI notificationText;
    public Transform loadingCircle;

    private int _levelsPlayedThisSession = 0;
    private bool _hideLoadingOnReturn;
    private bool _checkingConnection = false;
    private float _checkConnectionTime;

    /// <summary>
    /// Levels since the last interstitial. It is reset only inside the ad callback.
    /// </summary>
    private int _noAdsLevels = 0;

    private bool _loading;
    private bool _changingScene;

    public CanvasGroup canvasGroup;
    /// <summary>
    /// Real seconds a connection check may take before Update treats it as failed.
    /// </summary>
    private float allowedCheckTime = 8;


    public TextMeshProUGUI tipText;
    /// <summary>
    /// Random.Range with ints excludes the maximum, so tips Tips.Tip0 to Tips.Tip4 can appear.
    /// </summary>
    private int numberOfTips = 5;

    public Sprite[] legendaryGear;
    public Image gearToShow;

    private void Awake()
    {
        // The first instance survives across scenes. Copies found in later scenes destroy
        // themselves, so sceneLoaded is handled by one loader only.
        if (Instance == null)
        {
            _checkingConnection = false;
            notificationPanel.SetActive(false);
            _changingScene = false;
            _loading = false;
            Instance = this;
            SceneManager.sceneLoaded += OnSceneLoaded;
            DontDestroyOnLoad(gameObject);
            _levelsPlayedThisSession = 0;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnDisable()
    {
    }

    public void LoadScene(string sceneName)
    {
        // While a change is in progress, further requests are dropped, not queued.
        if (!_changingScene)
        {
            _changingScene = true;
            StartCoroutine(ActivateLoadingScreen(sceneName));
        }
    }

    private IEnumerator ActivateLoadingScreen(string sceneName)
    {
        // Clears the spinner screen and _loading before the transition art takes over the canvas.
        if (_loading)
            HideLoadingScreen();

        loadingCanvas.enabled = true;
        loadingScene.SetActive(true);

        if (GameManager.Instance.GameLanguage == "Spanish")
        {
            spanish.SetActive(true);
            english.SetActive(false);
        }
        else
        {
            english.SetActive(true);
            spanish.SetActive(false);
        }

        gearToShow.sprite = legendaryGear[Random.Range(0, legendaryGear.Length)];
        var random = Random.Range(0, numberOfTips);

        tipText.text = Localization.GetString(GameManager.Instance.GameLanguage, "Tips.Tip" + random.ToString());

        loadingBar.fillAmount = 0;
        canvasGroup.alpha = 0;
        float lerp = 0;
        do
        {
            canvasGroup.alpha = Mathf.Lerp(0, 1, lerp);
            // lerp grows by 2 per real second, so the fade takes about half a second, even while
            // the game is paused with timeScale 0.
            lerp += Time.unscaledDeltaTime * 2;
            yield return null;
        }
        while (lerp < 1);
        canvasGroup.alpha = 1;

        ChangeScene(sceneName);
    }

    private void ChangeScene(string sceneName)
    {
        if (GameManager.Instance != null && !GameManager.Instance.IsArcadeMode())
        {
            GameManager.Instance.SaveData();
        }

        if (!GameManager.Instance.IsArcadeMode())
        {
            // Real time is used so the timeout in Update still runs while timeScale is 0.
            _checkConnectionTime = Time.realtimeSinceStartup;
            _checkingConnection = true;
            StartCoroutine(Utils.CheckInternetConnection(() =>
            {
                // Only the first of the success callback, the failure callback or the Update
                // timeout starts a load. The others find the flag already cleared.
                if (_checkingConnection)
                {
                    _checkingConnection = false;

                    StartCoroutine(LoadSceneAsync(sceneName));
                }
            }, () =>
            {
                if (_checkingConnection)
                {
                    _checkingConnection = false;
                    //User disconnected
                    StartCoroutine(LoadSceneAsync("Intenneh"));
                }
            }));
        }
        else
            StartCoroutine(LoadSceneAsync(sceneName));
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (_changingScene)
        {
            StartCoroutine(SceneHasLoaded());
        }

        // Clearing the flag on the first Home load makes the Facebook gift show once.
        if (GameManager.Instance.IsNewPlayFabAccount() && scene.name == "Home")
        {
            GameManager.Instance.SetNewPlayFabAccount(false);
            GameObject.Find("EventSystem").GetComponent<CanvasGeneralController>().ShowFacebookGift();
        }
    }

    private IEnumerator SceneHasLoaded()
    {
        //Activate loading screen
        loadingCanvas.enabled = true;
        loadingScene.SetActive(true);
        notificationPanel.SetActive(false);

        yield return null;

        loadingBar.fillAmount = 1;
        // Restores normal time in case the previous scene was paused, so the scaled fade below
        // advances.
        Time.timeScale = 1;

        yield return new WaitForSecondsRealtime(0.1f);

        canvasGroup.alpha = 1;
        float lerp = 0;
        do
        {
            canvasGroup.alpha = Mathf.Lerp(1, 0, lerp);
            lerp += Time.deltaTime * 2;
            yield return null;
        }
        while (lerp < 1);
        canvasGroup.alpha = 0;

        //Turn-off canvas
        _changingScene = false;
        loadingCanvas.enabled = false;
    }

    private IEnumerator LoadSceneAsync(string sceneName)
    {
        bool allowChange = false;

        // An ad plays when the session count is even and nonzero, more than one level has passed
        // since the last ad, and ads are on. Example: an ad at 2 levels resets _noAdsLevels;
        // levels 3 and 4 raise it to 2, so an ad plays again at 4. At 3 levels no ad plays.
        if (_levelsPlayedThisSession % 2 == 0 && _levelsPlayedThisSession != 0 && _noAdsLevels > 1 && !GameManager.Instance.AdsOff)
        {
            MacroAdsManager.Instance.ShowInterstitialWithCallback(() =>
            {
                _noAdsLevels = 0;
                allowChange = true;
            });

        }
        else
        {
            allowChange = true;
        }

        // The load starts only after the interstitial callback sets allowChange.
        yield return new WaitUntil(() =>
        {
            return allowChange;
        });

        AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);
        // With activation held, Unity stops reporting progress at 0.9. The loop therefore ends
        // there, and SceneHasLoaded later fills the bar to 1.
        ao.allowSceneActivation = false;

        do
        {
            loadingBar.fillAmount = ao.progress;
            yield return null;
        }
        while (ao.progress < .9f);

        ao.allowSceneActivation = true;
    }

    public void ShowLoadingScreen(bool hideOnReturn = true)
    {
        // When true, OnApplicationFocus hides the spinner once the app regains focus, for example
        // after an external URL opens.
        _hideLoadingOnReturn = hideOnReturn;
        notificationPanel.SetActive(false);
        loadingCanvas.enabled = true;
        // Spinner-only mode: the scene-transition art stays hidden.
        loadingScene.SetActive(false);
        loadingScreen.SetActive(true);

        _loading = true;
    }

    public void HideLoadingScreen()
    {
        _loading = false;
        loadingScreen.SetActive(false);
        loadingCanvas.enabled = false;
    }

    internal void AddLevelPlayed()
    {
        _noAdsLevels++;
        _levelsPlayedThisSession++;
    }

    private void Update()
    {
        if (_loading)
        {
            // 180 degrees per real second, clockwise, so it keeps turning while the game is
            // paused.
            loadingCircle.transform.Rotate(0, 0, -Time.unscaledDeltaTime * 180f);
        }
        // Backstop for a connection check that never reports back: the player is sent to Intenneh.
        if (_checkingConnection && Time.realtimeSinceStartup - _checkConnectionTime > allowedCheckTime)
        {
            _checkingConnection = false;
            StartCoroutine(LoadSceneAsync("Intenneh"));
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus && _loading && _hideLoadingOnReturn)
        {
            HideLoadingScreen();
        }
    }

    public void ShowNotification(string notification)
    {
        //Turn off loading screen
        loadingCanvas.enabled = true;
        // The message reuses the loading canvas with the transition art hidden.
        loadingScene.SetActive(false);
        notificationPanel.SetActive(false);
        notificationText.text = notification;

        notificationPanel.SetActive(true);
    }

    public bool IsChangingScene()
    {
        return _changingScene;
    }
}
