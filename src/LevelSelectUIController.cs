/*
 * Runs the level-select screen. It shows the five levels of one week, opens a detail panel for a
 * chosen level, lets the player toggle four power-ups taken from the inventory, and loads the
 * gameplay scene. Start or SetCurrentWorld set currentWorld and currentSemana, and
 * UpdateWeekLevels draws the week and wires each button to LoadLevelInfo. LoadLevelInfo fills the
 * panel through LoadInfoOnPanel, and the panel is closed by LoadSelectedLevel or
 * CancelLevelSelect. The use* flags are shared state: Activate* set them and charge or refund the
 * inventory, and LoadSelectedLevel hands them to GameManager. Tutorial steps 1 and 3 lock parts of
 * the flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class LevelSelectUIController : MonoBehaviour
{
    [Space]
    [Header("Level Details Panel")]
    public GameObject levelDetailsPanel;
    public Text reward1;
    public Text reward2;
    public Text reward3;
    public Text velMedia;
    public TextMeshProUGUI level;
    public Text[] cantidadPowerUps;
    public Button[] botonesPowerUps;
    public GameObject panelPowerUps, panelInfoPartido;
    public Text req1;
    public Text req2;
    public Text req3;
    public Image barraFill;
    public GameObject tickPrem, tickQuesito, tickPordos, tickEscarcha;
    public GameObject fuegote, motivacion;
    public RectTransform playButton;

    /// <summary>
    /// Which power-ups are switched on for the next match. Each one set to true has already taken
    /// one unit from the inventory, which is why CancelLevelSelect turns them all off to give the
    /// units back.
    /// </summary>
    bool usePrem, useQuesito, usePorDos, useEscarcha;
    private LevelInfo currentLevel;
    /// <summary>
    /// Used as the level multiplier in world * levelsPerWorld + level, in both LoadInfoOnPanel and
    /// LoadSelectedLevel.
    /// </summary>
    private static int levelsPerWorld = 5;

    [Space]
    public GameObject sinVidasPanel;
    public GameObject sinEstrellasPanel;

    [Space]
    public Material materialContrincante;
    [Space]
    public Material materialEquipo;
   
    public Texture[] equipaciones;

    public LevelSelectorUI[] weekLevels;
    public Text SemanaText;

    public Image iconoMiEquipacion, iconoEquipacionRival, IconoEstadio;

    public GameObject vs;
    public GameObject bolaFuego;
    public RectTransform aguja;
    public GameObject balonArriba, balonAbajo;
    public GameObject bolsaLevelDetails;
    public GameObject[] tachados;
    public GameObject graficoSeleccion;
    public GameObject lucecica;
    public Animation levelDetailsCloseAnim, entrenamientoAppearAnim;
    public Button forwardButton, backwardButton;
    public GameObject brilloPremonicion, brilloEscarcha;
    public Animation quesitoIdle, porDosIdle;

    /// <summary>
    /// Raised when the detail panel opens and again when it is cancelled.
    /// </summary>
    public static System.Action onLevelSelected;
    public static System.Action onPlayLevel;
    public static System.Action onWeekSelected;

    public Button cancelLevelDetails;
    public GameObject noDisable;
    public GameObject flechaNivelDos;

    void OnEnable()
    {
        Settings.onLocalizationUpdate += LocalizeMyTexts;
    }

    void OnDisable()
    {
        Settings.onLocalizationUpdate -= LocalizeMyTexts;
    }

    // Start is called before the first frame update
    void Start()
    {
        usePrem = useQuesito = usePorDos = useEscarcha = false;
    
        if (!GameManager.Instance.GetShowWorldsScreen())
        {
            // A world is 20 levels split into 4 weeks of 5. For level 27: (27-1)/20 = 1 and
            // (26%20)/5 = 1, which is the second week of the second world.
            currentWorld = (GameManager.Instance.currentLevel - 1) / 20;
            currentSemana = ((GameManager.Instance.currentLevel - 1) % 20) / 5;

            UpdateWeekLevels();
        }
    }

    public void LoadLevelInfo(int levelIndex)
    {
        // The level is refused when the player's total stars are below its minStars, and the star
        // warning panel is shown instead.
        currentLevel = GameManager.Instance.GetLevelInfo(levelIndex);
        if (currentLevel.minStars <= GameManager.Instance.player.GetTotalStars())
        {
            onLevelSelected?.Invoke();

            // Tutorial step 1: the player cannot cancel or change power-ups. LoadInfoOnPanel runs
            // first because it sets the power-up buttons' interactable state from the inventory,
            // which would undo the lock.
            if(HomeTutorialManager.GetCurrentTutorial() == 1)
            {
                cancelLevelDetails.interactable = false;
                LoadInfoOnPanel();
                for(int i = 0; i < botonesPowerUps.Length; ++i)
                {
                    botonesPowerUps[i].interactable = false;
                }
                levelDetailsPanel.SetActive(true);
            }
            else if(HomeTutorialManager.GetCurrentTutorial() == 3)
            {
                // Tutorial step 3 accepts only level 2. Any other level shows the pointer arrow
                // and opens nothing.
                if(currentLevel.level != 2)
                {
                    flechaNivelDos.SetActive(true);
                    return;
                }

                cancelLevelDetails.interactable = false;
                // The play button stays disabled until ActivatePorDos runs with onActivatePowerUp
                // subscribed. Only button 2 stays usable, so that is the power-up the step
                // expects.
                playButton.GetComponent<Button>().interactable = false;
                LoadInfoOnPanel();
                for (int i = 0; i < botonesPowerUps.Length; ++i)
                {
                    if(i != 2) //PorDos
                    {
                        botonesPowerUps[i].interactable = false;
                    }
                }
                levelDetailsPanel.SetActive(true);
            }
            else
            {
                LoadInfoOnPanel();
                levelDetailsPanel.SetActive(true);
            }
            
        }
        else    // Si el jugador no tiene suficientes estrellas para jugar ese nivel, no abrimos el panel de detalle de nivel
        {
            Debug.Log(Localization.GetString(GameManager.Instance.GameLanguage, "Warning.MinStars"));
            // The localized text is a format string, and minStars is put into its first
            // placeholder.
            sinEstrellasPanel.transform.GetChild(0).GetComponent<Text>().text = string.Format(Localization.GetString(GameManager.Instance.GameLanguage, "Warning.MinStars"), currentLevel.minStars);
            sinEstrellasPanel.SetActive(true);
        }
    }

    public void SetCurrentWorld(int w)
    {
        currentWorld = w;
        // Picks the week holding the first locked level. For level 12: (12-1)/5 = 2, the third
        // week. This assumes the call returns a level number inside the world.
        currentSemana = (int)(GameManager.Instance.player.GetFirstLockedLevelInWorld(w) - 1) / 5;
    }

    public void UpdateWeekLevels()
    {
        // Rebuilds the whole week view. It is safe to call again after a week change or a return
        // from another canvas.
        LevelSelectorUI.ClearDibujosTaken();
        graficoSeleccion.SetActive(false);

        for (int i = 0; i < 5; i++)
        {
            // The first argument is a week index counted across worlds (world*4 + week). A
            // negative result means the level is hidden, 0 means unlocked but not yet starred, and
            // above 0 is the stars earned.
            int starsAchieved = GameManager.Instance.player.GetStarsInLevel(currentWorld * 4 + currentSemana, i + 1);
            if (starsAchieved >= 0)
            {
                if (starsAchieved == 0)
                {
                    // The first unlocked level with no stars is the current one, so the previous
                    // level's selection position is set.
                    if(i != 0) weekLevels[i - 1].SetSeleccionPosition();
                    
                    // The global level number is world*20 + week*5 + slot. World 1, week 2, first
                    // slot gives 20+10+1 = 31.
                    weekLevels[i].UnlockLevel(currentWorld * 20 + (currentSemana) * 5 + (i + 1), alreadyOpen);

                    // DESACTIVAMOS BOTONES HASTA QUE SE HAYA LLEGADO AL NIVEL
                    if (!alreadyOpen && i != 4)
                    {
                        GameManager.Instance.StartCoroutine(DesactivarFlechasHastaGraficoActivo());
                    }

                    // On the first build, reaching the fifth slot starts the unlock animation.
                    // Four lights leave the first four levels and fly to the fifth.
                    if (i == 4 && !alreadyOpen)
                    {
                        List<GameObject> Lucecitas = new List<GameObject>(4);

                        // The static flag keeps the arrows locked until it is cleared again
                        // outside this class. Only the fourth light gets lvSelectUIController set.
                        animationPlaying = true;
                        // DESACTIVAMOS BOTONES HASTA QUE SE HAYA TERMINADO LA ANIMACION
                        GameManager.Instance.StartCoroutine(DesactivarFlechasDesbloqueoPartido());

                        for (int a = 0; a < 4; a++)
                        {
                            Lucecitas.Add(Instantiate(lucecica, weekLevels[a].GetReferenciaPosition(), graficoSeleccion.transform.rotation, graficoSeleccion.transform.parent));
                            MoveObjectTo scriptMove = Lucecitas[a].AddComponent<MoveObjectTo>();
                            scriptMove.scale = false;
                            scriptMove.destroy = true;
                            scriptMove.speed = 1.0f;
                            scriptMove.shrink = true;

                            if (a == 3)
                            {
                                scriptMove.lvSelectUIController = true;
                            }
                            scriptMove.SetDestination(weekLevels[4].GetReferenciaObject());
                            Lucecitas[a].SetActive(true);
                        }
                    }
                }
                else
                {
                    weekLevels[i].DrawStars(starsAchieved, currentWorld * 20 + (currentSemana) * 5 + (i + 1));
                }

                // Copied into a local per loop pass so each listener captures its own level
                // number. RemoveAllListeners stops repeated rebuilds from stacking extra calls.
                int aux = currentWorld * 20 + (currentSemana) * 5 + (i + 1);
                weekLevels[i].GetComponent<Button>().onClick.RemoveAllListeners();
                weekLevels[i].GetComponent<Button>().onClick.AddListener(() => LoadLevelInfo(aux));
            }
            else    // Hay nivel oculto
            {
                weekLevels[i].HideLevel(currentWorld * 20 + (currentSemana) * 5 + (i + 1));
            }
        }

        // Weeks are numbered from 1 across worlds. World 1, week 2 shows week 7.
        SemanaText.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Week") + " " + (currentWorld * 4 + (currentSemana) + 1).ToString();

        // On the first build after a match that earned stars, the level just played (slot
        // (currentLevel-1)%5) plays its reward effect toward the fifth slot.
        if (!alreadyOpen && GameManager.Instance.GetStarsAchieved() > 0)
        {
            weekLevels[(GameManager.Instance.currentLevel - 1) % 5].SacaGuantes(GameManager.Instance.GetStarsAchieved(), weekLevels[4]);
            
        }
        
        // After this, rebuilds skip the unlock animations and the arrow locks.
        alreadyOpen = true;

        // Desbloqueamos la nueva semana si ha llegado a la semana donde se encontraba
        if (GameManager.Instance.GetUserPassedLevel() && GameManager.Instance.currentLevel % 5 == 0)
        {
            // Vamos a una pantalla de mundo si estamos finalizando una temporada
            if(GameManager.Instance.currentLevel % 20 == 0)
            {
                GameManager.Instance.SetUserPassedLevel(false);
                GameManager.Instance.SetShowWorldsScreen(true);
                // This runs on GameManager, not on this component, because the coroutine
                // deactivates this GameObject, which would end a coroutine started on this
                // component.
                GameManager.Instance.StartCoroutine(IrAPantallaMundoEsperarBolsa());
            }
            // En caso contrario pasamos a la siguiente semana
            else
            {
                StartCoroutine(PasarSemanaEsperarBolsa());
                GameManager.Instance.SetUserPassedLevel(false);
            }
        }
    }

    private IEnumerator IrAPantallaMundoEsperarBolsa()
    {
        // Waits for the bottom bar's animation to finish before moving to the world panel, which
        // is set up as end of season and centred on the current world.
        yield return new WaitUntil(() => !BotBarControl.animationPlaying);
        panelMundos.GetComponent<WorldUIController>().ActivarPanelFinTemporada();
        panelMundos.GetComponent<WorldUIController>().ActualizarInfo();
        panelMundos.GetComponent<WorldUIController>().GoToCurrentWorld();
        gameObject.SetActive(false);
        panelMundos.SetActive(true);
    }

    private IEnumerator PasarSemanaEsperarBolsa()
    {
        // Moves forward one week after the bottom bar animation. OnChangeSemanaClick does nothing
        // if this is already the last week.
        yield return new WaitUntil(() => !BotBarControl.animationPlaying);
        OnChangeSemanaClick(true);
    }

    public void BackFromVestuarioCanvas()
    {
        if (gameObject.activeSelf) UpdateWeekLevels();
    }

    /// <summary>
    /// Keeps both week arrows disabled while animationPlaying is true.
    /// </summary>
    IEnumerator DesactivarFlechasDesbloqueoPartido()
    {
        forwardButton.interactable = false;
        backwardButton.interactable = false;
        yield return new WaitUntil(() => !animationPlaying);
        forwardButton.interactable = true;
        backwardButton.interactable = true;
    }

    IEnumerator DesactivarFlechasHastaGraficoActivo()
    {
        forwardButton.interactable = false;
        backwardButton.interactable = false;
        yield return new WaitUntil(() => graficoSeleccion.activeInHierarchy);

        // Outside tutorial 0 the arrows stay disabled after the graphic appears.
        if(HomeTutorialManager.GetCurrentTutorial() == 0)
        {
            forwardButton.interactable = true;
            backwardButton.interactable = true;
        }
    }

    /// <summary>
    /// Runs on Settings.onLocalizationUpdate while enabled, and uses the same week-number formula
    /// as UpdateWeekLevels.
    /// </summary>
    void LocalizeMyTexts()
    {
        SemanaText.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Week") + " " + (currentWorld * 4 + (currentSemana) + 1).ToString();
    }

    public void LoadDebugLevel()
    {
        SceneLoader.Instance.LoadScene("ULTIMATEDEBUG");
    }

    public void LoadSelectedLevel()
    {
        // Playing costs one energy point. Without energy, the panel closes and shop tab 1 opens
        // instead.
        if (GameManager.Instance.player.GetEnergy().GetEnergy() > 0)
        {
            // Stops every coroutine on GameManager, including the arrow and world-screen
            // coroutines this class started there.
            GameManager.Instance.StopAllCoroutines();
            // Le gastamos la energia que corresponde
            GameManager.Instance.player.GetEnergy().WasteEnergyPoint(1);

            GameManager.Instance.SetUserGotBag(false);
            // Stored as a global level number using the same formula as the panel's level label.
            GameManager.Instance.currentLevel = currentLevel.world * LevelSelectUIController.GetLevelsPerWorld() + currentLevel.level;
            GameManager.Instance.SetShowWorldsScreen(false);

            // The setters are only called with true, so a power-up left off sends nothing to
            // GameManager.
            if (usePrem) GameManager.Instance.SetUsePrem(usePrem);
            if (useQuesito) GameManager.Instance.SetUseQuesito(useQuesito);
            if (usePorDos) GameManager.Instance.SetUsePorDos(usePorDos);
            if (useEscarcha) GameManager.Instance.SetUseEscarcha(useEscarcha);

            onPlayLevel?.Invoke();

            // The scene is chosen by match type, and a type outside these three loads no scene.
            if (currentLevel.type == MATCH_TYPE.TRAINING)
            {
                SceneLoader.Instance.LoadScene("GameplayDayTraining");
            }
            else if (currentLevel.type == MATCH_TYPE.MATCH_DAY)
            {
                SceneLoader.Instance.LoadScene("GameplayDayMatch");
            }
            else if (currentLevel.type == MATCH_TYPE.MATCH_NIGHT)
            {
                SceneLoader.Instance.LoadScene("GameplayNightMatch");
            }
        }
        else
        {
            StartCoroutine(CloseLevelSelect(true));
            SceneLoader.Instance.ShowNotification(Localization.GetString(GameManager.Instance.GameLanguage, "Label.NoEnergy"));
        }
    }

    public void CancelLevelSelect()
    {
        StartCoroutine(CloseLevelSelect());
        
        // Switching off each power-up refunds only the ones that were on, because Activate*(false)
        // gives the unit back only when its flag is set.
        ActivateEscarcha(false);
        ActivatePorDos(false);
        ActivatePrem(false);
        ActivateQuesito(false);

        onLevelSelected?.Invoke();
    }

    IEnumerator CloseLevelSelect(bool openTiendaAfter = false)
    {
        // The panel is hidden only after the close animation ends. Its first child's scale is then
        // reset to 1 so the next opening starts at full size.
        levelDetailsCloseAnim.Play("ClickEnEstadio");
        yield return new WaitWhile(() => levelDetailsCloseAnim.isPlaying);
        levelDetailsPanel.SetActive(false);
        levelDetailsPanel.transform.GetChild(0).localScale = new Vector3(1, 1, 1);

        if (openTiendaAfter) canvasGeneralController.OpenTienda(1);
    }

    void LoadInfoOnPanel()
    {
        // The label uses world * levelsPerWorld + level, with levelsPerWorld set to 5.
        level.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Level") + " " + (currentLevel.world * levelsPerWorld + currentLevel.level).ToString();
        reward1.text = currentLevel.gold1Star.ToString();
        reward2.text = currentLevel.gold2Stars.ToString();
        reward3.text = currentLevel.gold3Stars.ToString();

        int starsInLevel = GameManager.Instance.player.GetStarsInLevel(currentLevel.world, currentLevel.level);
        GameManager.Instance.player.GetStarsInLevel(currentLevel.world, currentLevel.level);

        // The first starsInLevel markers are switched on. With 2 stars, markers 0 and 1 are shown.
        for (int i = 0; i < tachados.Length; ++i)
        {
            tachados[i].SetActive(i < starsInLevel);
        }

        // The bag shows only if the level has one and has not been cleared with 3 stars.
        bolsaLevelDetails.SetActive(currentLevel.hasBag && starsInLevel != 3);

        // Training levels show the speed gauge, the power-ups, the point targets and the progress
        // bar, and the play button is anchored right. Matches show the rival kits and the play
        // button is centred.
        if (currentLevel.isTraining)
        {
            panelInfoPartido.SetActive(false);
            UpdateAguja();
            ActivarPanelPowerUps();

            req1.text = currentLevel.trainingData.points1Stars.ToString();
            req2.text = currentLevel.trainingData.points2Stars.ToString();
            req3.text = currentLevel.trainingData.points3Stars.ToString();

            barraFill.transform.parent.parent.gameObject.SetActive(true);

            // The bar's fill target steps for 0–3 stars as 0, 0.27, 0.66 and 1. Any other value
            // leaves the bar as it was.
            switch (GameManager.Instance.player.GetStarsInLevel(currentLevel.world, currentLevel.level))
            {
                case 0:
                    StartCoroutine(FillBarra(0.0f));
                    break;
                case 1:
                    StartCoroutine(FillBarra(0.27f));
                    break;
                case 2:
                    StartCoroutine(FillBarra(0.66f));
                    break;
                case 3:
                    StartCoroutine(FillBarra(1.0f));
                    break;
                default:
                    break;
            }

            fuegote.SetActive(true);
            motivacion.SetActive(false);
            playButton.anchorMin = playButton.anchorMax = new Vector2(1.0f, 0.5f);
            playButton.anchoredPosition = new Vector2(-150f, 4.7f);
        }
        else
        {
            // --------- Generamos un contrincante aleatorio que no tenga el mismo color de equipación que el nuestro
            int rand = 0;
            // Draws until the kit differs from the player's. This needs at least two textures in
            // equipaciones, or the loop cannot end.
            do
            {
                rand = Random.Range(0, equipaciones.Length);
            } while (rand == GameManager.Instance.player.GetEquipacionEquipo());

            // ----------- Actualizamos tanto nuestra equipación como la de nuestro oponente a las que corresponden

            GameManager.Instance.SetEquipacionOponente(rand);
            // The shared materials get the rival's and the player's kit textures.
            materialContrincante.SetTexture("_MainTex", equipaciones[rand]);
            materialEquipo.SetTexture("_MainTex", equipaciones[GameManager.Instance.player.GetEquipacionEquipo()]);

            this.GetComponent<TeamIcons>().DrawIcons();
            panelPowerUps.SetActive(false);
            panelInfoPartido.SetActive(true);

            // In matches this text shows maxPoints rather than a speed.
            velMedia.text = currentLevel.maxPoints.ToString();

            barraFill.transform.parent.parent.gameObject.SetActive(false);
            fuegote.SetActive(false);
            motivacion.SetActive(true);
            playButton.anchorMin = playButton.anchorMax = new Vector2(0.5f, 0.5f);
            playButton.anchoredPosition = new Vector2(0f, 4.7f);
        }
    }
    /// <summary>
    /// Fills at one unit per second, so a target of 0.66 takes about 0.66 s. The do loop always
    /// runs one frame, and the last line snaps to the exact target even after overshooting.
    /// </summary>
    IEnumerator FillBarra(float amount)
    {
        float lerp = 0.0f;
        do
        {
            lerp += Time.deltaTime * 1.0f;
            barraFill.fillAmount = lerp;
            yield return null;
        }
        while (lerp < amount);
        barraFill.fillAmount = amount;
    }

    public void UpdateAguja()
    {
        AnimacionAgujaVelMedia agujita = aguja.GetComponent<AnimacionAgujaVelMedia>();
        // The average of the fastest and slowest shot times. Escarcha multiplies it by 1.5. With
        // 0.8 and 1.6 the average is 1.2, which is not above 1.2, so the needle sits at 64°. With
        // Escarcha it becomes 1.8, which is not above 1.8 but is above 1.6, so the needle sits at
        // 112°.
        float velocidadMedia = (currentLevel.trainingData.fastestShoot + currentLevel.trainingData.slowestShoot) / 2.0f;
        if (useEscarcha)
        {
            velocidadMedia *= 1.5f;
        }

        velMedia.text = velocidadMedia.ToString() + " s.";
        // Above 1.0 the angle and jitter rise with the average. At 1.0 or below the fire ball
        // shows and the needle sits at 0.
        if (velocidadMedia > 1.0f)
        {
            bolaFuego.SetActive(false);

            balonArriba.SetActive(true);
            balonAbajo.SetActive(false);

            if (velocidadMedia > 1.8f)
            {
                aguja.eulerAngles = new Vector3(0, 0, 122);
                agujita.SetParameters(122, 5, 0.05f, 100);
            }
            else if (velocidadMedia > 1.6f)
            {
                aguja.eulerAngles = new Vector3(0, 0, 112);
                agujita.SetParameters(112, 5, 0.04f, 120);
            }
            else if (velocidadMedia > 1.4f)
            {
                aguja.eulerAngles = new Vector3(0, 0, 98);
                agujita.SetParameters(98, 5, 0.03f, 150);
            }
            else if (velocidadMedia > 1.2f)
            {
                aguja.eulerAngles = new Vector3(0, 0, 83);
                agujita.SetParameters(83, 5, 0.02f, 180);
            }
            else
            {
                aguja.eulerAngles = new Vector3(0, 0, 64);
                agujita.SetParameters(64, 5, 0.01f, 200);
            }
        }
        else
        {
            bolaFuego.SetActive(true);
            balonArriba.SetActive(false);
            balonAbajo.SetActive(true);

            aguja.eulerAngles = Vector3.zero;
            agujita.SetParameters(0, 5, 0.005f, 250);
        }
    }

    /// <summary>
    /// Button order matches the inventory indices: 0 Prem, 1 Quesito, 2 PorDos, 3 Escarcha.
    /// </summary>
    void ActualizarPanelPowerUps()
    {
        bool[] powerUpActivado = new bool[4];
        powerUpActivado[0] = usePrem;
        powerUpActivado[1] = useQuesito;
        powerUpActivado[2] = usePorDos;
        powerUpActivado[3] = useEscarcha;

        for (int i = 0; i < cantidadPowerUps.Length; i++)
        {
            cantidadPowerUps[i].text = GameManager.Instance.player.GetInventory().GetPowerUp(i).ToString();
            // A button stays usable with zero stock while its power-up is on, so the player can
            // still switch it off and get the unit back.
            botonesPowerUps[i].interactable = GameManager.Instance.player.GetInventory().GetPowerUp(i) > 0 || powerUpActivado[i];
        }
    }

    void ActivarPanelPowerUps()
    {
        ActualizarPanelPowerUps();
        panelPowerUps.SetActive(true);
    }

    public void ActivatePrem(bool b)
    {
        // Switching on takes a unit at once. The click handlers toggle, so true is only sent while
        // the power-up is off.
        if (b)
        {
            usePrem = true;
            tickPrem.SetActive(true);
            brilloPremonicion.SetActive(true);
            GameManager.Instance.player.GetInventory().UsePowerUp(0);
        }
        else if(usePrem)
        {
            usePrem = false;
            tickPrem.SetActive(false);
            brilloPremonicion.SetActive(false);
            GameManager.Instance.player.GetInventory().AddPowerUp(0);
        }
        ActualizarPanelPowerUps();
    }

    public void OnPremonicionClick()
    {
        if (!usePrem)
        {
            ActivatePrem(true);
        }
        else
        {
            ActivatePrem(false);
        }
    }

    public void ActivateQuesito(bool b)
    {
        if (b)
        {
            useQuesito = true;
            tickQuesito.SetActive(true);
            quesitoIdle.Play();
            GameManager.Instance.player.GetInventory().UsePowerUp(1);
        }
        else if(useQuesito)
        {
            useQuesito = false;
            tickQuesito.SetActive(false);
            quesitoIdle.Stop();
            // The idle animation is stopped mid-way, so the scale eases back to 1.
            StartCoroutine(LerpToNormalScale(quesitoIdle.transform));

            GameManager.Instance.player.GetInventory().AddPowerUp(1);
        }
        ActualizarPanelPowerUps();
    }

    public void OnQuesitoClick()
    {
        if (!useQuesito)
        {
            ActivateQuesito(true);
        }
        else
        {
            ActivateQuesito(false);
        }
    }

    public void ActivatePorDos(bool b)
    {
        if (b)
        {
            usePorDos = true;
            tickPordos.SetActive(true);
            porDosIdle.Play();

            // During tutorial step 3 PorDos costs nothing, and it cannot be switched off: the
            // noDisable message shows instead.
            if(HomeTutorialManager.GetCurrentTutorial() != 3)
            {
                GameManager.Instance.player.GetInventory().UsePowerUp(2);
            }
        }
        else if(usePorDos)
        {
            if (HomeTutorialManager.GetCurrentTutorial() != 3)
            {
                usePorDos = false;
                tickPordos.SetActive(false);
                porDosIdle.Stop();
                StartCoroutine(LerpToNormalScale(porDosIdle.transform));
                GameManager.Instance.player.GetInventory().AddPowerUp(2);
            }
            else
            {
                noDisable.SetActive(true);
            }
        }
        ActualizarPanelPowerUps();

        // A subscriber to onActivatePowerUp re-enables the play button that tutorial step 3
        // disabled in LoadLevelInfo.
        if (onActivatePowerUp != null)
        {
            onActivatePowerUp.Invoke();
            playButton.GetComponent<Button>().interactable = true;
        }
    }

    public void OnPorDosClick()
    {
        if (!usePorDos)
        {
            ActivatePorDos(true);
        }
        else
        {
            ActivatePorDos(false);
        }
    }

    IEnumerator LerpToNormalScale(Transform t)
    {
        Vector3 originalScale = t.localScale;
        Vector3 dest = new Vector3(1.0f, 1.0f, 1.0f);
        float lerp = 0.0f;

        do
        {
            // At three units per second the scale reaches 1 in about a third of a second, and the
            // last line removes any overshoot.
            lerp += Time.deltaTime * 3.0f;
            t.localScale = Vector3.Lerp(originalScale, dest, lerp);

            yield return null;
        }
        while (lerp < 1.0f);
        t.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void ActivateEscarcha(bool b)
    {
        if (b)
        {
            useEscarcha = true;
            tickEscarcha.SetActive(true);
            brilloEscarcha.SetActive(true);
            GameManager.Instance.player.GetInventory().UsePowerUp(3);
        }
        else if(useEscarcha)
        {
            useEscarcha = false;
            tickEscarcha.SetActive(false);
            brilloEscarcha.SetActive(false);
            GameManager.Instance.player.GetInventory().AddPowerUp(3);
        }
        ActualizarPanelPowerUps();

        // Escarcha changes the average shot time, so a training level's gauge is redrawn.
        if (currentLevel.trainingData != null)
        {
            UpdateAguja();
        }
    }

    public void OnEscarchaClick()
    {
        if (!useEscarcha)
        {
            ActivateEscarcha(true);
        }
        else
        {
            ActivateEscarcha(false);
        }
    }

    public void OnChangeSemanaClick(bool forward)
    {
        if (forward)
        {
            // Weeks run from 0 to 3 inside a world, and this never changes the world.
            if (currentSemana < 3)
            {
                GameManager.Instance.StopAllCoroutines();

                currentSemana++;

                entrenamientoAppearAnim.Play();
                UpdateWeekLevels();

                onWeekSelected?.Invoke();
            }
        }
        else
        {
            if (currentSemana > 0)
            {
                GameManager.Instance.StopAllCoroutines();

                currentSemana--;

                entrenamientoAppearAnim.Play();
                UpdateWeekLevels();

                onWeekSelected?.Invoke();
            }
        }
    }

    public void OnChangeSemanaHardClick(bool forward)
    {
        GameManager.Instance.StopAllCoroutines();

        // The first press jumps to the last or first week. A second press crosses into the next or
        // previous world, within worlds 0 to 4. The week view is rebuilt even when nothing
        // changed.
        if (forward)
        {
            if (currentSemana != 3)
            {
                currentSemana = 3;
            }
            else if (currentWorld != 4)
            {
                currentSemana = 0;

                if (currentWorld < 4)
                {
                    currentWorld++;
                }
            }
        }
        else
        {
            if (currentSemana != 0)
            {
                currentSemana = 0;
            }
            else if (currentWorld != 0)
            {
                currentSemana = 3;

                if (currentWorld > 0)
                {
                    currentWorld--;
                }
            }
        }

        UpdateWeekLevels();
    }

    public void PlayRewardedLevelAd()
    {
        SceneLoader.Instance.ShowLoadingScreen(false);
        // On a completed ad, energy is set to 1 and LoadSelectedLevel spends it at once. An
        // incomplete ad only shows a notification.
        MacroAdsManager.Instance.ShowRewarded(() => { GameManager.Instance.player.GetEnergy().SetEnergy(1); LoadSelectedLevel();}, 
                                              () => SceneLoader.Instance.ShowNotification(Localization.GetString(GameManager.Instance.GameLanguage, "Label.RewardedIncomplete"))
        );
    }

    public static int GetLevelsPerWorld()
    {
        return levelsPerWorld;
    }

    /// <summary>
    /// Set true while the week-unlock lights fly, and read by DesactivarFlechasDesbloqueoPartido.
    /// </summary>
    public static bool animationPlaying;
    public static System.Action onActivatePowerUp;

    public CanvasGeneralController canvasGeneralController;
    public GameObject panelMundos;
    private int currentWorld, currentSemana;
    private bool alreadyGivenPowerUp = false;
    /// <summary>
    /// False until the first UpdateWeekLevels finishes. Only that first build plays the unlock and
    /// reward animations.
    /// </summary>
    private bool alreadyOpen = false;
}
