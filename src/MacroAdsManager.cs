/*
 * Keeps one persistent object that loads and shows AdMob interstitial and rewarded video ads and
 * reports how they end. Start initializes the SDK, requests the first interstitial, wires the
 * rewarded events and begins loading a rewarded ad. The SDK event handlers only set flags such as
 * _interstitialLoaded, InterstitialCallbackReceived, RewardedHidden and RewardedCompleted.
 * Coroutines wait on those flags before showing ads or calling the callers' actions. Every
 * interstitial and non-rewarded path is skipped while the player owns no-ads.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MacroAdsManager : MonoBehaviour
{
    public static MacroAdsManager Instance = null;
    private const string appId = "YOUR_ADMOB_APP_ID";
    private const string adInterstitialId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    private const string adRewardedId = "YOUR_REWARDED_AD_UNIT_ID";
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewarded;
    private bool _interstitialLoaded;
    private bool RewardedHidden;
    private bool RewardedCompleted;
    private bool InterstitialCallbackReceived;
    private bool loadingRewarded;
    private Coroutine rewardedCoroutine;

    [HideInInspector]
    public bool noAdAfterOnPause;
    private bool initialized;

    private bool interstitialOnStart = true;  // show an iterstitial when the app starts

    private bool NoAds
    {
        // Read fresh on each access, so buying no-ads takes effect at once. This needs
        // GameManager.Instance.player to exist.
        get { return GameManager.Instance.player.GetNoAds();  }
    }


    private void Awake()
    {
        if (Instance == null)
        {
            // Si no hay uno asigna este
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // A second copy destroys itself and is disabled, so its Start, which would wire the
            // shared rewarded instance's events again, does not run.
            Destroy(this.gameObject);
            this.enabled = false;
        }

    }

    private void Start()
    {
        MobileAds.Initialize(appId);
        RequestInterstitial();

        rewarded = RewardBasedVideoAd.Instance;
        rewarded.OnAdClosed += HandleRewardedClosed;
        rewarded.OnAdRewarded += HandleRewardedCompleted;
        rewarded.OnAdLoaded += HandleRewardedLoaded;
        rewarded.OnAdFailedToLoad += HandleRewardedFailedToLoad;
        rewarded.OnAdStarted += HandleRewardedStarted;
        AdRequest request = new AdRequest.Builder().Build();
        rewarded.LoadAd(request, adRewardedId);
        initialized = true;
    }

    public void ShowInterstitialOnStart()
    {
        // Once the player has no-ads this flag stays false, even if the property later changes.
        if (NoAds) interstitialOnStart = false;
        if (interstitialOnStart) StartCoroutine(ShowInterstitialWhenReady());
    }


    /// <summary>
    /// Clears the rewarded guard on every scene load, so a show abandoned by a scene change does
    /// not block later calls; the abandoned show is stopped, so its callbacks never run.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        loadingRewarded = false;
        if (rewardedCoroutine != null) StopCoroutine(rewardedCoroutine);
    }

    IEnumerator ShowInterstitialWhenReady()
    {
        if (!NoAds)
        {
            // Wait until the SDK is initialized
            yield return new WaitUntil(() => initialized);

            // Wait until Admob has loaded a video
            yield return new WaitUntil(() => _interstitialLoaded);
            ShowInterstitial();
            // The flag is cleared only after an ad has been shown, so calls made before then can
            // each start a waiting coroutine.
            interstitialOnStart = false;
        }
    }

    public void ShowInterstitial()
    {
        if (!NoAds)
        {
            // Set true before each show and never cleared in this class.
            noAdAfterOnPause = true;
            SceneLoader.Instance.ShowLoadingScreen(true);
            // When nothing is loaded, a new request replaces showing, and the loading screen has
            // already been turned on.
            if (_interstitialLoaded) interstitial.Show();
            else RequestInterstitial();
        }
    }
    public void ShowInterstitialWithCallback(System.Action OnCallback)
    {
        if (!NoAds)
        {
            noAdAfterOnPause = true;
            StartCoroutine(ShowInterstitialWithCallbackCoroutine(OnCallback));
        }
        else
        {
            // With no-ads the callback runs at once, in the same call.
            OnCallback();
        }
       
    }

    IEnumerator ShowInterstitialWithCallbackCoroutine(System.Action OnCallback)
    {
        InterstitialCallbackReceived = false;
        StartCoroutine(ShowInterstitialWhenReady());
        // Set by both the close and the failed-load handlers, so a load failure also releases the
        // callback without an ad. The inner coroutine keeps waiting and shows the next
        // interstitial that loads.
        yield return new WaitUntil(() => InterstitialCallbackReceived);
        OnCallback();
    }

    public void ShowBanner()
    {
        if (!NoAds)
        {
            Rect r = GetBannerDimensions();
            if (r.height == 0)
            {
            }
        }
    }

    public void ShowBannerWithCallback(System.Action OnCallback)
    {
        if (!NoAds)
        {
            Rect r = GetBannerDimensions();
            if (r.height == 0)
            {
            }
            else
            {
                OnCallback();
            }
        }
    }

    public void HideBanner()
    {
        if (!NoAds)
        {
        }
    }

    public Rect GetBannerDimensions()
    {
        Rect r = new Rect(0, 0, 0, 0);
        if (!NoAds)
        {
        }
        return r;
    }

    public void ShowRewarded(System.Action OnAdComplete, System.Action OnAdIncomplete)
    {
        // Calls made while a rewarded show is in progress are dropped, and neither of their
        // actions runs.
        if (loadingRewarded) return;
        noAdAfterOnPause = true;
        loadingRewarded = true;
        rewardedCoroutine = StartCoroutine(ShowAdmobRewarded(OnAdComplete, OnAdIncomplete));
    }

    #region INTERSTITIAL EVENTS
    void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        _interstitialLoaded = true;
        Debug.Log("Interstitial Loaded");
    }

    void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        OnInterstitialAdCallback();
    }

    void OnInterstitialAdCallback()
    {
    }

    void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogError(args.Message);
        // Counts as a finished interstitial for ShowInterstitialWithCallbackCoroutine. A new
        // request is then made straight away.
        InterstitialCallbackReceived = true;
        RequestInterstitial();
    }

    void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        InterstitialCallbackReceived = true;
        RequestInterstitial();
    }

    void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {

    }
    #endregion


    #region REWARDED EVENTS
    void HandleRewardedLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("Rewarded ad loaded.");
    }

    void HandleRewardedStarted(object sender, System.EventArgs args)
    {
        OnAdStartedCallback();
    }

    void HandleRewardedFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogError(args.Message);
        // A reload that fails once a show has closed leaves that show's reward alone.
        if (RewardedHidden) return;
        RewardedCompleted = false;
        RewardedHidden = true;
    }

    void HandleRewardedCompleted(object sender, Reward args)
    {
        RewardedCompleted = true;
    }

    void HandleRewardedClosed(object sender, System.EventArgs args)
    {
        // Marks the show as over for ShowAdmobRewarded and preloads the next rewarded ad.
        RewardedHidden = true;
        AdRequest request = new AdRequest.Builder().Build();
        rewarded.LoadAd(request, adRewardedId);
    }
    #endregion

    IEnumerator ShowAdmobRewarded(System.Action OnAdComplete, System.Action OnAdIncomplete)
    {
        if (!rewarded.IsLoaded())
        {
            AdRequest loadRequest = new AdRequest.Builder().Build();
            rewarded.LoadAd(loadRequest, adRewardedId); 
        }
        RewardedHidden = false;
        RewardedCompleted = false;
        // A failed load ends the wait as well, and no ad is shown.
        yield return new WaitUntil(() => { return rewarded.IsLoaded() || RewardedHidden; });
        // Shows only if the wait ended because the ad loaded rather than because the load failed.
        if (!RewardedHidden) rewarded.Show();

        yield return new WaitUntil(() => RewardedHidden);
        // Three end-of-frame waits sit between the close and the read of RewardedCompleted, so a
        // reward event delivered within those frames still counts.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (RewardedCompleted)
        {
            OnAdComplete();
        }
        else
        {
            OnAdIncomplete();
        }
        AdRequest request = new AdRequest.Builder().Build();
        rewarded.LoadAd(request, adRewardedId);
        // Releasing the guard last means a caller's action cannot start a new show from inside its
        // own callback.
        loadingRewarded = false;
    }

    void RequestInterstitial()
    {
        // Each request builds a fresh InterstitialAd and wires its handlers again. The loaded flag
        // is cleared before loading, so a stale true never reaches a new ad.
        if (interstitial != null) interstitial.Destroy();

        interstitial = new InterstitialAd(adInterstitialId);
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        _interstitialLoaded = false;

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    void OnAdStartedCallback()
    {
    }
    
    public bool IsInitialized()
    {
        return initialized;
    }
}
