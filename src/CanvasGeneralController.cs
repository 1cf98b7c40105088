/*
 * Drives the main menu canvas: it switches between the general canvas and the wardrobe canvas,
 * opens and closes the shop over the level and world panels, and plays menu sounds and music in
 * response to static events from other controllers. Each open or close runs as a coroutine that
 * sets `_animating`, disables the EventSystem and waits for part of a bar animation before
 * swapping panels. Show and hide share saved state: `_defaultLevelState`, `_defaultMundoState` and
 * `_mundosState` are captured when the shop opens and restored when it closes. It also shows the
 * rewarded-ad offer and the energy ad button, and grants their rewards from the ad callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CanvasGeneralController : MonoBehaviour
{
    public Canvas generalCanvas;
    public Canvas vestuarioCanvas;
    public Animator topBarAnimator;
    public Animator sideBarAnimator;
    public Animator vestuarioAnimator;
    public GameObject tienda;
    public GameObject levels;
    public GameObject mundos;
    public GameObject modeloPlayer;
    public GameObject facebookGiftPanel;
    public GameObject backTiendaButton;
    public GameObject[] seccionesTienda;
    /// <summary>
    /// True from the moment the shop is opened until its exit animation finishes; `TiendaClick` and
    /// `OpenTienda` read it to choose between opening and closing.
    /// </summary>
    private bool _tiendaShown = false;
    private bool _defaultLevelState;
    private bool _defaultMundoState;
    /// <summary>
    /// Set by every transition coroutine for its whole run; the public show and close methods
    /// ignore calls while it is true, so transitions cannot overlap.
    /// </summary>
    private bool _animating;
    public static Action onOpenVestuario;
    public TiendaController tc;
    public AudioClip openBagBG;
    public SFX menuSFX;
    public GameObject floatingOffer;
    public GameObject backMundos;
    /// <summary>
    /// Remembers that the worlds back button was visible before the shop hid it, so
    /// `WaitForTiendaDisappear` can show it again.
    /// </summary>
    private bool _mundosState;
    public RateManager rm;
    public GameObject rewardedForEnergy;
    private void Start()
    {
        _mundosState = false;
        _tiendaShown = false;
        // Only Buttons active at this moment are found, so buttons created or enabled later get no
        // click sound from this loop.
        Button[] buttons = FindObjectsOfType<Button>();
        _animating = false;
        foreach(Button b in buttons)
        {
            b.onClick.AddListener(() => PlayClickSound());
        }
        CheckRewardedOffer();
        CheckRewardedForEnergy();
        // The worlds back button is hidden when the worlds screen is to be shown and visible
        // otherwise.
        if(GameManager.Instance.GetShowWorldsScreen())
        {
            backMundos.SetActive(false);
        }
        else
        {
            backMundos.SetActive(true);
        }
    }

    private void OnEnable()
    {
        // Static events are subscribed here and removed in `OnDisable`, so a disabled or destroyed
        // controller gets no callbacks.
        OpenBagsController.onOpenBagMenuOpened += OnBagMenuOpened;
        DailyManager.onDailyRewardGiven += PlayDailyRewardSound;
        DailyManager.onMissionRewardGiven += PlayMissionRewardSound;
        LevelSelectUIController.onLevelSelected += PlayClickSound;
        LevelSelectUIController.onWeekSelected += PlayClickSound;
        // The world-selected event takes no arguments, so `ToggleBackMundos` adapts it to
        // `SetBackMundos(true)`.
        WorldUIController.onWorldSelected += ToggleBackMundos;
    }

    private void OnDisable()
    {
        OpenBagsController.onOpenBagMenuOpened -= OnBagMenuOpened;
        DailyManager.onDailyRewardGiven -= PlayDailyRewardSound;
        DailyManager.onMissionRewardGiven -= PlayMissionRewardSound;
        LevelSelectUIController.onLevelSelected -= PlayClickSound;
        LevelSelectUIController.onWeekSelected -= PlayClickSound;
        WorldUIController.onWorldSelected -= ToggleBackMundos;
    }

    public void ShowVestuario()
    {
        if (!_animating)
        {
            if (onOpenVestuario != null)
                onOpenVestuario.Invoke();
            StartCoroutine(WaitForBarsDisappear());
        }
    }

    IEnumerator WaitForBarsDisappear()
    {
        _animating = true;
        // The EventSystem must be on this same GameObject; disabling it blocks all UI input until
        // the bars are half closed.
        GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        topBarAnimator.SetTrigger("Close");
        sideBarAnimator.SetTrigger("Close");
        // The state length is read in the same frame the trigger is set, so it is the length of
        // the state the animator is in at that moment; a 1 second state gives a 0.5 second wait in
        // scaled time.
        float waitDuration = topBarAnimator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(waitDuration / 2.0f);
        GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
        generalCanvas.gameObject.SetActive(false);
        vestuarioCanvas.gameObject.SetActive(true);
        modeloPlayer.SetActive(true);
        _animating = false;
    }

    public void CloseVestuario()
    {
        if (!_animating)
        {
            // Only when tutorial step 3 is current does closing the wardrobe also open the rating
            // prompt, before the close animation starts.
            if (HomeTutorialManager.GetCurrentTutorial() == 3)
            {
                rm.OpenRateUs(false);
            }
            StartCoroutine(WaitForVestuarioDisappear());
        }
    }

    IEnumerator WaitForVestuarioDisappear()
    {
        _animating = true;
        vestuarioAnimator.SetTrigger("Close");
        float waitDuration = vestuarioAnimator.GetCurrentAnimatorStateInfo(0).length;
        GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        yield return new WaitForSeconds(waitDuration / 2.0f);
        GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
        modeloPlayer.SetActive(false);
        vestuarioCanvas.gameObject.SetActive(false);
        generalCanvas.gameObject.SetActive(true);
        _animating = false;
    }

    public void ShowTienda()
    {
        if (!_animating)
        {
            floatingOffer.SetActive(false);
            StartCoroutine(WaitForSideBarDisappear());
        }
    }

    IEnumerator WaitForSideBarDisappear()
    {
        _animating = true;
        GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        // `_mundosState` is only ever set to true here, and `SetBackMundos` is the only other
        // place that changes it.
        if (backMundos.activeInHierarchy)
        {
            _mundosState = true;
            backMundos.SetActive(false);

        }
        sideBarAnimator.SetTrigger("Close");
        float waitDuration = sideBarAnimator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(waitDuration / 2.0f);
        GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
        _tiendaShown = true;
        // The level and world panel states are saved before they are hidden, so
        // `WaitForTiendaDisappear` can restore exactly what was showing.
        _defaultLevelState = levels.activeInHierarchy;
        levels.SetActive(false);
        _defaultMundoState = mundos.activeInHierarchy;
        mundos.SetActive(false);
        tc.UpdateButtons();
        tienda.SetActive(true);
        _animating = false;
        // This runs after `_animating` is cleared, so the shop's back button appears only once
        // input is enabled again.
        backTiendaButton.SetActive(true);
    }

    /// <summary>
    /// Unlike the other transitions it does not check `_animating`; it closes any open purchase
    /// confirmation and starts the exit clip straight away.
    /// </summary>
    public void HideTienda()
    {
        tc.HidePurchaseConfirmationWindow();
        tienda.GetComponent<Animation>().Play("PanelTienda_Salida");
        backTiendaButton.SetActive(false);
        StartCoroutine(WaitForTiendaDisappear());
    }

    IEnumerator WaitForTiendaDisappear()
    {
        _animating = true;
        // Waits the full length of the exit clip rather than half of it, so the shop disappears
        // only after its slide-out has played.
        yield return new WaitForSeconds(tienda.GetComponent<Animation>().GetClip("PanelTienda_Salida").length);
        tienda.SetActive(false);
        levels.SetActive(_defaultLevelState);
        mundos.SetActive(_defaultMundoState);
        _tiendaShown = false;
        // Resets the side bar closed by `WaitForSideBarDisappear`.
        sideBarAnimator.SetTrigger("Reset");
        _animating = false;
        if(_mundosState)
        {
            SetBackMundos(true);
        }
        // The floating offer hidden when the shop opened is shown again only if the player can
        // still watch rewarded ads.
        CheckRewardedOffer();
    }

    public void TiendaClick()
    {
        if (!_animating)
        {
            if (_tiendaShown)
                HideTienda();
            else
                ShowTienda();
        }
    }

    public void ShowFacebookGift()
    {
        facebookGiftPanel.SetActive(true);
    }

    /// <summary>
    /// When the shop is already open it only switches category; otherwise it opens the shop and
    /// then selects the section.
    /// </summary>
    public void OpenTienda(int seccion)
    {
        floatingOffer.SetActive(false);
        if (!_tiendaShown)
        {
            _tiendaShown = true;
            StartCoroutine(OpenTiendaCR(seccion));
        }
        else
        {
            tc.ShowCategory(seccion);
        }
    }

    IEnumerator OpenTiendaCR(int seccion)
    {   
        // Yielding the nested enumerator runs the whole side-bar transition before the sections
        // are set.
        yield return WaitForSideBarDisappear();
        // Only the section whose index equals `seccion` stays active; for example `seccion` 2 with
        // four sections leaves just index 2 on, and an out-of-range value leaves none on.
        for(int i = 0;i<seccionesTienda.Length;i++)
        {
            seccionesTienda[i].SetActive(i == seccion);
        }
        tc.SetState(seccion);
    }

    private void OnBagMenuOpened(bool isBagMenuOpen)
    {
        if (isBagMenuOpen)
            MusicSource.Instance.PlaySpecificBG(openBagBG);
        else
            MusicSource.Instance.PlayDefaultMusic();
    }

    /// <summary>
    /// Clip index 0 of `menuSFX` is the shared click sound for buttons and level and week
    /// selection.
    /// </summary>
    public void PlayClickSound()
    {
        menuSFX.PlaySFX(0);
    }

    public void PlayDailyRewardSound()
    {
        menuSFX.PlaySFX(1);
    }
    public void PlayMissionRewardSound()
    {
        menuSFX.PlaySFX(4);
    }

    private void CheckRewardedOffer()
    {
        EnableRewardedOffer(GameManager.Instance.player.IsAbleToWatchRewards());
    }

    private void CheckRewardedForEnergy()
    {
        // The energy ad button is visible only while the player's energy is recharging.
        rewardedForEnergy.SetActive(GameManager.Instance.player.GetEnergy().IsRecharging());
    }

    public void EnableRewardedOffer(bool v)
    {
        floatingOffer.SetActive(v);
        if(v)
        {
            // Shows ads used against the limit of 3, at which RewardedOffer stops accepting ads.
            floatingOffer.transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text = GameManager.Instance.player.GetAdsUsed().ToString()+"/3";
        }
    }

    public void RewardedOffer()
    {
        // The count is checked here before the ad is shown, not in the success callback.
        if(GameManager.Instance.player.GetAdsUsed() < 3)
        {
            SceneLoader.Instance.ShowLoadingScreen(false);
            MacroAdsManager.Instance.ShowRewarded(() =>
            {
                SceneLoader.Instance.HideLoadingScreen();
                GameManager.Instance.player.AdWatched();
                // The ad is counted before the offer is refreshed, so after the third ad the
                // counter reads 3/3 or the offer is hidden.
                CheckRewardedOffer();
                GameManager.Instance.player.AddDiamonds(1);
                // The gain animation starts from the floating offer's world position.
                DailyManager.onBillGain(1, floatingOffer.GetComponent<Transform>().position);
                GameManager.Instance.SaveData();
            }, () =>
            {
                SceneLoader.Instance.HideLoadingScreen();
                SceneLoader.Instance.ShowNotification(Localization.GetString(GameManager.Instance.GameLanguage, "Label.RewardedIncomplete"));
            });
        }
        else
        {
            SceneLoader.Instance.ShowNotification(Localization.GetString(GameManager.Instance.GameLanguage, "Label.NoMoreTries"));
        }
    }

    public void RewardedForEnergy()
    {
        // Unlike `RewardedOffer`, no limit is checked here; each completed ad adds 1 energy, even
        // above the normal cap, and then the button visibility is re-checked.
        SceneLoader.Instance.ShowLoadingScreen(false);
        MacroAdsManager.Instance.ShowRewarded(() =>
        {
            SceneLoader.Instance.HideLoadingScreen();
            GameManager.Instance.player.GetEnergy().RechargeEnergyAboveLimits(1);
            CheckRewardedForEnergy();
            GameManager.Instance.SaveData();
        }, () =>
        {
            SceneLoader.Instance.HideLoadingScreen();
            SceneLoader.Instance.ShowNotification(Localization.GetString(GameManager.Instance.GameLanguage, "Label.RewardedIncomplete"));
        });
    }

    private void ToggleBackMundos()
    {
        SetBackMundos(true);
    }

    /// <summary>
    /// Keeps `_mundosState` in step with the button, so the shop close restores whatever was last
    /// set here.
    /// </summary>
    public void SetBackMundos(bool b)
    {
        backMundos.SetActive(b);
        _mundosState = b;
    }
}
