/*
 * Runs the season selection screen. On Start it either shows the screen or skips straight to the
 * levels view at the current level. When it shows the screen, it refreshes star counts and
 * unlocked buttons, and opens an end-of-season panel if a level that is a multiple of 20 was just
 * passed. Choosing a season sets the level selector's world, plays that stadium's click animation,
 * then swaps this panel for the levels panel. Season labels are relocalized whenever the language
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using TMPro;

public class WorldUIController : MonoBehaviour
{
    public LevelSelectUIController lvSelector;
    public Text[] StarsWorlds;
    public Button[] WorldsButtons;
    public Animation[] EstadioAnimation;
    public Material defaultMat;
    public AdaptFullScreenWorlds adaptWorlds;
    public GameObject levels;
    public TextMeshProUGUI[] seasonsText;

    public static Action onWorldSelected;
    public GameObject panelWinTemporada;
    public GameObject panelVacaciones;
    public GameObject panelPackOffer;
    public PackUIController pack;
    public Image periodico;
    public Sprite periodicoSpain;
    public Sprite periodicoEnglish;
    public CanvasGeneralController canvasGeneralController;

    void OnEnable()
    {
        Settings.onLocalizationUpdate += LocalizeTexts;
    }

    void OnDisable()
    {
        Settings.onLocalizationUpdate -= LocalizeTexts;
    }

    void Start()
    {
        if (GameManager.Instance.GetShowWorldsScreen())
        {
            //comprobación fin de temporada
            if (GameManager.Instance.GetUserPassedLevel() && GameManager.Instance.currentLevel % 20 == 0)
            {
                ActivarPanelFinTemporada();
            }

            // It is cleared after the check so the season-end panel does not reappear on a later
            // visit unless another level is passed.
            GameManager.Instance.SetUserPassedLevel(false);
            ActualizarInfo();
        }
        else
        {
            adaptWorlds.GoToGameManagerCurrentLevel();
            gameObject.SetActive(false);
            levels.SetActive(true);
        }
    }

    public void PanelWinBackwardAnim()
    {
        StartCoroutine(PanelWinBackwardAnimCR());
    }

    System.Collections.IEnumerator PanelWinBackwardAnimCR()
    {
        var aux = panelWinTemporada.GetComponent<Animation>();
        aux.Stop();
        // Starting at the last frame with speed -1 plays the opening animation backwards; when it
        // finishes, the pack offer replaces the panel.
        aux["panelWinTemporadaAnim"].speed = -1;
        aux["panelWinTemporadaAnim"].normalizedTime = 1;
        aux.Play();
        yield return new WaitWhile(() => aux.isPlaying);
        panelWinTemporada.SetActive(false);
        panelPackOffer.SetActive(true);
    }

    public void GoToCurrentWorld()
    {
        adaptWorlds.GoToCurrentWorld();
    }

    public void ActivarPanelWinTemporada()
    {
        // Levels 20, 40, 60 and 80 give pack indices 0, 1, 2 and 3; ActivarPanelFinTemporada sends
        // level 100 to the holiday panel instead.
        pack.SetPackIndex(((GameManager.Instance.currentLevel / 20) - 1) % 4);
        panelWinTemporada.SetActive(true);
    }

    public void ActivarPanelVacaciones()
    {
        // Any language other than "Spanish" gets the English newspaper sprite.
        if (GameManager.Instance.GameLanguage == "Spanish")
            periodico.sprite = periodicoSpain;
        else
            periodico.sprite = periodicoEnglish;

        panelVacaciones.SetActive(true);
    }

    public void ActivarPanelFinTemporada()
    {
        if (GameManager.Instance.currentLevel == 100)
            ActivarPanelVacaciones();
        else
            ActivarPanelWinTemporada();
    }

    public void ActualizarInfo()
    {
        for (int i = 0; i < 5; i++)
        {
            // Five seasons of 60 stars each are assumed, so both arrays need at least five
            // entries.
            StarsWorlds[i].text = GameManager.Instance.player.GetTotalStarsInSeason(i) + " / 60";
            seasonsText[i].text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Season") + " " + (i + 1);
        }

        // Four worlds make one season: world 1 unlocks season 0, world 5 unlocks seasons 0–1 and
        // world 9 unlocks seasons 0–2.
        for (int i = 0; i <= (GameManager.Instance.player.GetCurrentWorld() - 1) / 4; i++)
        {
            WorldsButtons[i].interactable = true;
            WorldsButtons[i].targetGraphic.material = defaultMat;
            StarsWorlds[i].transform.parent.GetComponent<Image>().material = defaultMat;
        }

        levels.SetActive(false);
        canvasGeneralController.SetBackMundos(false);
    }

    public void OnWorldButton(int w)
    {
        lvSelector.SetCurrentWorld(w);
        lvSelector.UpdateWeekLevels();

        StartCoroutine(PlayEstadioAnimation(w));

        if (onWorldSelected != null)
            onWorldSelected();
    }

    public System.Collections.IEnumerator PlayEstadioAnimation(int w)
    {
        EstadioAnimation[w].Play("ClickEnEstadio");
        // Waits the length of the Animation's default clip, in scaled time, before swapping
        // panels.
        yield return new WaitForSeconds(EstadioAnimation[w].clip.length);
        gameObject.SetActive(false);
        levels.SetActive(true);
        EstadioAnimation[w].gameObject.transform.localScale = new Vector3(1, 1, 1); //Weird bug in Unity that makes sizes rendered differently
    }

    void LocalizeTexts()
    {
        for (int i = 0; i < 5; i++)
        {
            seasonsText[i].text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Season") + " " + (i + 1);
        }
    }
}
