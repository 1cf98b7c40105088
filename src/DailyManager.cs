/*
 * Runs the home screen's daily reward and daily mission systems. On start it compares the date
 * from tiendaController with the player's last recorded date. From that gap it advances or resets
 * the seven-step reward cycle, tops up missions, and fills and may open both panels. Claims pay
 * out through GameManager.Instance.player, fire the static events so other objects can animate the
 * gain, replay one shared particle burst on the claimed button, and save. Every panel element is
 * reached by fixed child indices, and all open, close, flip and claim animations are coroutines
 * driven by a frame-time lerp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyManager : MonoBehaviour {

    /// <summary>
    /// Shared mission list from the player; the panels, claims, flips and purchases all read and
    /// change this same object, so the UI mirrors its state.
    /// </summary>
    private DailyMissions dailyMissions;
    /// <summary>
    /// Index 0 to 6 of today's reward, which is also the index into dailyRewardsButtons and the
    /// case chosen in GiveDailyReward.
    /// </summary>
    private ProtectedInt actualReward;
    /// <summary>
    /// Mid gray used to tint reward graphics that are claimed or not yet reachable.
    /// </summary>
    private Color gray;

    public Transform dailyRewardsPanel, dailyMissionsPanel;
    public Button[] changeMissions;
    public GameObject missionWarning;
    public Sprite[] iconosMisiones;
    public Button[] dailyRewardsButtons;
    public GameObject irTienda;
    public float openWindowSpeed = 8;
    public Transform botonDailyRewards;
    public Transform botonDailyMissions;

    /// <summary>
    /// Gain events take the amount and a world position, the reward graphic's position, so
    /// listeners can animate from that spot.
    /// </summary>
    public static Action<int, Vector3> onCoinGain, onBillGain;
    public static Action<int, int, Vector3> onPowerUpGain;
    public Sprite[] recompensaSprites;

    public ParticleSystem particulaDailyReward;
    public TiendaController tiendaController;

    public static Action onDailyRewardGiven, onMissionRewardGiven;
    public static Action<int, GameObject> onBillSpent;

    private DateTime currentTime;
    private float lastUpdateTime;
    /// <summary>
    /// costeBolsa is the bag price for the player's world tier and sizes the coin rewards;
    /// currWorld picks that tier.
    /// </summary>
    private int costeBolsa, currWorld;

    // Use this for initialization
    void Start () {
        gray = new Color(0.4921875f, 0.4921875f, 0.4921875f);

        dailyMissions = GameManager.Instance.player.GetDailyMissions();
        actualReward = GameManager.Instance.player.GetActualReward();
        currWorld = GameManager.Instance.player.GetCurrentWorld();

        // Tier rule used here, in FillRewardPanel and in reward case 6: worlds up to 4 use bag 0,
        // 5 to 8 use bag 1, anything higher uses bag 2.
        if (currWorld <= 4)
        {
            costeBolsa = (int)GameManager.Instance.precios.bolsas[0].price;
        }
        else if (currWorld <= 8)
        {
            costeBolsa = (int)GameManager.Instance.precios.bolsas[1].price;
        }
        else
        {
            costeBolsa = (int)GameManager.Instance.precios.bolsas[2].price;
        }

        

        currentTime = tiendaController.GetCurrentDate();
        // TimeSpan.Days truncates, so 47 hours gives 1 day and 49 gives 2. A clock earlier than
        // the last date gives zero or negative days and falls into the final else branch.
        TimeSpan diff = currentTime.Subtract(GameManager.Instance.player.GetLastDate());

        // Exactly one day apart means the streak continues. One mission is added if there is room,
        // today's claim flag is cleared and the reward index advances, for example 6 becomes (6 +
        // 1) % 7 = 0, restarting the cycle.
        if (diff.Days == 1)
        {
            if (!dailyMissions.IsFull())
            {
                dailyMissions.AddMission();
            }

            GameManager.Instance.player.SetGotDailyReward(false);

            actualReward = (actualReward + 1) % 7;
            Debug.Log("actualReward(despues): "+actualReward);

            // The last date moves only when a new day is registered, so later gaps are measured
            // from that moment and not from the last session.
            GameManager.Instance.player.SetLastDate(currentTime);
            GameManager.Instance.player.SetActualReward(actualReward);

            if (dailyRewardsPanel != null)
            {
                FillRewardPanel();
                // Tutorial step 2 suppresses the automatic opening; the panel is still filled so
                // it is ready if opened by hand.
                if (HomeTutorialManager.GetCurrentTutorial() != 2)
                {
                    AbrirRewardPanel();
                }
            }

            dailyMissions.SetCanChangeMission(true);
        }
        else if(diff.Days > 1)
        {
            while (!dailyMissions.IsFull())
            {
                dailyMissions.AddMissionsUntilFull();
            }

            GameManager.Instance.player.SetGotDailyReward(false);

            actualReward = 0;
            GameManager.Instance.player.SetLastDate(currentTime);
                GameManager.Instance.player.SetActualReward(actualReward);

            if (dailyRewardsPanel != null)
            {
                FillRewardPanel();
                if (HomeTutorialManager.GetCurrentTutorial() != 2)
                {
                    AbrirRewardPanel();
                }
            }

            dailyMissions.SetCanChangeMission(true);
        }
        else
        {
            // Same day: nothing advances, and the panel opens by itself only while today's reward
            // is still unclaimed.
            if (dailyRewardsPanel != null)
            {
                FillRewardPanel();
                if (!GameManager.Instance.player.GetGotDailyReward() && HomeTutorialManager.GetCurrentTutorial() != 2)
                {
                    AbrirRewardPanel();
                }
            }
        }

        if (diff.Days >= 1)
        {
            GameManager.Instance.player.ResetAds();
        }

        // Receives the raw day count, including 0 or negative values, so the check runs on every
        // start.
        GameManager.Instance.player.CheckRewardedOffer(diff.Days);
                
        if (dailyMissionsPanel != null)
        {
            FillMissionPanel();
        }

        if (missionWarning != null)
        {
            // The warning badge shows while at least one mission is ready to claim.
            missionWarning.SetActive(dailyMissions.IsAnyMissionComplete());
        }
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps language changes from reaching a
        // disabled manager.
        Settings.onLocalizationUpdate += LocalizeMyTexts;
    }

    private void OnDisable()
    {
        Settings.onLocalizationUpdate -= LocalizeMyTexts;
    }

    /// <summary>
    /// indice selects both the button and the reward. FillRewardPanel makes only the button at
    /// actualReward interactable, and that gates which index can arrive here. The claim flag is set
    /// before paying so the reward counts as taken.
    /// </summary>
    public void GiveDailyReward(int indice)
    {
        Debug.Log("Giving reward \n "+indice);
        GameManager.Instance.player.SetGotDailyReward(true);

        // MainModule is a handle into the particle system, so setting startColor on aux recolours
        // the shared burst for this reward type.
        ParticleSystem.MainModule aux = particulaDailyReward.main;

        switch (indice)
        {
            // Day 1 pays a tenth of the tier's bag price with integer division; a price of 500
            // gives 50 coins and a price of 95 gives 9.
            case 0:
                GameManager.Instance.player.AddCoins(costeBolsa / 10);

                if (onCoinGain != null)
                    onCoinGain(costeBolsa / 10, dailyRewardsButtons[indice].transform.GetChild(0).position);

                aux.startColor = new Color(249f/255f, 255f/255f, 148f/255f);

                break;
            case 1:
                GameManager.Instance.player.AddDiamonds(10);

                if (onBillGain != null)
                    onBillGain(10, dailyRewardsButtons[indice].transform.GetChild(0).position);

                aux.startColor = new Color(156f / 255f, 255f / 255f, 148f / 255f);

                break;
            case 2:
                // Random.Range with int arguments excludes the upper bound, so one of power-ups 0
                // to 3 is granted.
                int auxPowerUp = UnityEngine.Random.Range(0, 4);

                GameManager.Instance.player.GetInventory().AddPowerUp(auxPowerUp);

                if (onPowerUpGain != null)
                    onPowerUpGain(auxPowerUp, 0 , dailyRewardsButtons[indice].transform.GetChild(0).position);

                aux.startColor = new Color(148f / 255f, 255f / 255f, 255f / 255f);

                break;
            // Day 4 pays half the bag price, for example 500 gives 250 coins.
            case 3:
                GameManager.Instance.player.AddCoins(costeBolsa / 2);

                if (onCoinGain != null)
                    onCoinGain(costeBolsa / 2, dailyRewardsButtons[indice].transform.GetChild(0).position);

                aux.startColor = new Color(249f / 255f, 255f / 255f, 148f / 255f);

                break;
            case 4:
                GameManager.Instance.player.AddDiamonds(25);

                if (onBillGain != null)
                    onBillGain(25, dailyRewardsButtons[indice].transform.GetChild(0).position);

                aux.startColor = new Color(156f / 255f, 255f / 255f, 148f / 255f);

                break;
            // Day 6 grants all four power-ups. Each gain animation starts 2 units above, right of,
            // below or left of the reward graphic so the four do not overlap.
            case 5:
                Vector3 auxUp = new Vector3(0f, 2f, 0f), auxRight = new Vector3(2f, 0f, 0f);

                for (int i = 0; i < 4; i++)
                {
                    GameManager.Instance.player.GetInventory().AddPowerUp(i);

                    if (onPowerUpGain != null)
                    {
                        if (i == 0)
                        {
                            onPowerUpGain(i, 0, dailyRewardsButtons[indice].transform.GetChild(0).position + auxUp);
                        }
                        else if (i == 1)
                        {
                            onPowerUpGain(i, 0, dailyRewardsButtons[indice].transform.GetChild(0).position + auxRight);
                        }
                        else if (i == 2)
                        {
                            onPowerUpGain(i, 0, dailyRewardsButtons[indice].transform.GetChild(0).position - auxUp);
                        }
                        else
                        {
                            onPowerUpGain(i, 0, dailyRewardsButtons[indice].transform.GetChild(0).position - auxRight);
                        }
                    }
                }

                aux.startColor = new Color(249f / 255f, 255f / 255f, 148f / 255f);

                break;
            // Day 7 grants a bag of the current world tier and lets the object named "sidebar"
            // animate it from the reward graphic.
            case 6:
            {
                    if (currWorld <= 4)
                    {
                        GameManager.Instance.player.GetInventory().AddBag(0);
                    }
                    else if (currWorld <= 8)
                    {
                        GameManager.Instance.player.GetInventory().AddBag(1);
                    }
                    else
                    {
                        GameManager.Instance.player.GetInventory().AddBag(2);
                    }

                    GameObject.Find("sidebar").GetComponent<BotBarControl>().DailyBagReward(dailyRewardsButtons[indice].transform.GetChild(0).GetComponent<RectTransform>());

                    aux.startColor = new Color(255f / 255f, 148f / 255f, 255f / 255f);

                    break;
            }
        }

        // Marks the button as claimed the same way FillRewardPanel shows a claimed day: not
        // interactable, gray graphic and the claimed marker (child 2) shown.
        dailyRewardsButtons[indice].interactable = false;
        dailyRewardsButtons[indice].transform.GetChild(0).GetChild(1).GetComponent<Image>().color = gray;

        dailyRewardsButtons[indice].transform.GetChild(2).gameObject.SetActive(true);

                // The single particle system is moved under the claimed graphic and reset to its
                // local origin and unit scale so the burst plays on that button; mission claims
                // move it the same way.
                particulaDailyReward.transform.SetParent(dailyRewardsButtons[indice].transform.GetChild(0));
                particulaDailyReward.transform.localPosition = new Vector3(0, 0, 0);
                particulaDailyReward.transform.localScale = new Vector3(1, 1, 1);

                particulaDailyReward.Play();
        // The close coroutine waits for the burst to stop emitting, so the panel hides itself
        // after the effect finishes.
        StartCoroutine(DissapearDailyRewardsCoroutine());

        if(onDailyRewardGiven!=null)
        {
            onDailyRewardGiven();

            // Re-enables the panel's child 2 button, which AbrirRewardPanelCoroutine disables
            // during tutorial step 1; this happens only inside the listener check.
            dailyRewardsPanel.GetChild(2).GetComponent<Button>().interactable = true;
        }

        // Saving last persists the claim flag and every currency or item change from the switch
        // together.
        GameManager.Instance.SaveData();
    }

    public void AbrirRewardPanel()
    {
        // Refilled on every opening so button states and coin amounts match the current claim flag
        // and world tier.
        FillRewardPanel();
        dailyRewardsPanel.parent.gameObject.SetActive(true);
        StartCoroutine(AbrirRewardPanelCoroutine());
    }

    private IEnumerator AbrirRewardPanelCoroutine()
    {
        // The opening waits until any scene change is over, so the animation is not spent while
        // loading.
        yield return new WaitWhile(() => SceneLoader.Instance.IsChangingScene());

        // The panel's laid-out position is captured as the end point, and the animation grows it
        // from the reward button's position up to it.
        Vector3 finalPosition = dailyRewardsPanel.position;

        float lerp = 0f;

        do {
            // With openWindowSpeed 8 the opening takes about an eighth of a second. Vector3.Lerp
            // clamps t to 1, so the last frame lands on the final position even when lerp passes
            // 1.
            lerp += Time.deltaTime * openWindowSpeed;

            dailyRewardsPanel.position = Vector3.Lerp(botonDailyRewards.position, finalPosition, lerp);
            dailyRewardsPanel.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, lerp);

            yield return null;
        } while (lerp < 1);

        dailyRewardsPanel.localScale = new Vector3(1, 1, 1);

        // During tutorial step 1 the panel's child 2 button stays disabled until a reward is
        // claimed.
        if (HomeTutorialManager.GetCurrentTutorial() == 1)
        {
            dailyRewardsPanel.GetChild(2).GetComponent<Button>().interactable = false;
        }
    }

    public void AbrirMissionPanel()
    {
        // The parent is activated before filling so the slot children exist in an active hierarchy
        // while their views and animations are set.
        dailyMissionsPanel.parent.gameObject.SetActive(true);
        FillMissionPanel();

        StartCoroutine(AbrirMissionsPanelCoroutine());
    }

    private IEnumerator AbrirMissionsPanelCoroutine()
    {
        Vector3 finalPosition = dailyMissionsPanel.position;

        float lerp = 0f;

        do{
            lerp += Time.deltaTime * openWindowSpeed;

            dailyMissionsPanel.position = Vector3.Lerp(botonDailyMissions.position, finalPosition, lerp);
            dailyMissionsPanel.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, lerp);

            yield return null;
        } while (lerp < 1);

        dailyMissionsPanel.localScale = new Vector3(1, 1, 1);
    }

    public void DissapearDailyRewards()
    {
		StartCoroutine (DissapearDailyRewardsCoroutine ());
    }

	private IEnumerator DissapearDailyRewardsCoroutine() {

        // Waits for the claim particles to stop emitting, then the closing animation, before the
        // whole panel parent is deactivated.
        yield return new WaitWhile(() => particulaDailyReward.isEmitting);

        Animation auxAnimation = dailyRewardsPanel.GetComponent<Animation>();
        auxAnimation.Play();

		yield return new WaitWhile(() => auxAnimation.isPlaying);

        dailyRewardsPanel.parent.gameObject.SetActive(false);
    }

    public void DissapearDailyMissions()
    {
		StartCoroutine (DissapearDailyMissionsCoroutine());
    }

	private IEnumerator DissapearDailyMissionsCoroutine() {

        Animation auxAnimation = dailyMissionsPanel.GetComponent<Animation>();
        auxAnimation.Play();

		yield return new WaitWhile(() => auxAnimation.isPlaying);

        dailyMissionsPanel.parent.gameObject.SetActive(false);
    }

    private void FillRewardPanel()
    {
        // The tier is recomputed here because currWorld may change after Start, and the coin
        // labels below depend on it.
        if (currWorld <= 4)
        {
            costeBolsa = (int)GameManager.Instance.precios.bolsas[0].price;
        }
        else if (currWorld <= 8)
        {
            costeBolsa = (int)GameManager.Instance.precios.bolsas[1].price;
        }
        else
        {
            costeBolsa = (int)GameManager.Instance.precios.bolsas[2].price;
        }

        for (int i = 0; i < dailyRewardsButtons.Length; i++)
        {
            // Example with actualReward 3: days 1 to 3 show the claimed marker, day 4 is live
            // unless already claimed, and days 5 to 7 are gray and disabled.
            if (i == actualReward)
            {
                dailyRewardsButtons[i].interactable = !GameManager.Instance.player.GetGotDailyReward();

                if (GameManager.Instance.player.GetGotDailyReward())
                {
                    dailyRewardsButtons[i].transform.GetChild(0).GetChild(1).GetComponent<Image>().color = gray;
                    dailyRewardsButtons[i].transform.GetChild(2).gameObject.SetActive(true);
                }
                else
                {
                    // An unclaimed current day plays its graphic's animation to draw the eye.
                    dailyRewardsButtons[i].transform.GetChild(0).GetComponent<Animation>().Play();
                }
            }
            else
            {
                dailyRewardsButtons[i].interactable = false;
                dailyRewardsButtons[i].transform.GetChild(0).GetChild(1).GetComponent<Image>().color = gray;
            }

            // Only days 1 and 4 pay coins derived from the bag price, so only their amount labels
            // are written at runtime.
            if(i == 0)
            {
                dailyRewardsButtons[i].transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "+" + (costeBolsa/10).ToString();
            }
            if (i == 3)
            {
                dailyRewardsButtons[i].transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "+" + (costeBolsa / 2).ToString();
            }

            if (i < actualReward)
            {
                dailyRewardsButtons[i].transform.GetChild(2).gameObject.SetActive(true);
            }

            // Child 1 is the day label, for example "Day" + " " + 3 for index 2; LocalizeMyTexts
            // rewrites only these labels.
            dailyRewardsButtons[i].transform.GetChild(1).GetComponent<Text>().text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.DailyDay") + " " + (i + 1);
        }
    }

    private void LocalizeMyTexts()
    {
        for (int i = 0; i < dailyRewardsButtons.Length; i++)
        {
            dailyRewardsButtons[i].transform.GetChild(1).GetComponent<Text>().text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.DailyDay") + " " + (i + 1);
        }
    }

    private void FillMissionPanel()
    {
        List<Missions> aux = dailyMissions.GetMissions();
        int counter = 1;

        // Slots run up to the maximum mission count. Filled slots show the mission view (child 0),
        // and the rest show the waiting view (child 1) with a countdown.
        for (int i = 0; i < dailyMissions.GetMaxMissions(); i++)
        {
            if (i < aux.Count)
            {
                dailyMissionsPanel.GetChild(i).GetChild(0).gameObject.SetActive(true);
                dailyMissionsPanel.GetChild(i).GetChild(1).gameObject.SetActive(false);

                dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(0).GetComponent<Text>().text = Localization.GetString(GameManager.Instance.GameLanguage, "MISSIONS_TYPE." + aux[i].GetTipo());
                // Child indices of the mission view: 0 type text, 1 progress, 2 claim button, 3
                // type icon, 4 change button, 5 reward amount and reward sprite.
                dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(1).GetComponent<Text>().text = aux[i].GetNumeroActual() + " / " + aux[i].GetNumeroTotal();

                if (aux[i].IsCompleted())
                {
                    dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(2).GetComponent<Button>().interactable = true;
                    dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(2).GetComponent<Animation>().Play();
                }
                else
                {
                    dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(2).GetComponent<Button>().interactable = false;
                }

                // The mission type and reward type enums index the sprite arrays directly, so the
                // arrays must follow the enum order.
                dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(3).GetComponent<Image>().sprite = iconosMisiones[(int)aux[i].GetTipo()];
                dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(5).GetChild(0).GetComponent<TextMeshProUGUI>().text = aux[i].GetCantidad().ToString();
                dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(5).GetChild(1).GetComponent<Image>().sprite = recompensaSprites[(int)aux[i].GetTipoRecompensa()];
            }
            else
            {
                dailyMissionsPanel.GetChild(i).GetChild(0).gameObject.SetActive(false);
                dailyMissionsPanel.GetChild(i).GetChild(1).gameObject.SetActive(true);

                currentTime = tiendaController.GetCurrentDate();

                TimeSpan diff = currentTime.Subtract(GameManager.Instance.player.GetLastDate());

                // Each further empty slot waits one more day, so counter steps by 24 hours. With
                // diff.Hours 5 the first empty slot shows 19 and the second 43; only the hours
                // part of the elapsed time is used.
                dailyMissionsPanel.GetChild(i).GetChild(1).GetChild(1).GetComponent<Text>().text =
                    string.Format(Localization.GetString(GameManager.Instance.GameLanguage, "Missions.NextMission"), counter * 24 - diff.Hours);

                counter++;
            }

            // The change button is set on every slot, even one whose mission view is hidden.
            dailyMissionsPanel.GetChild(i).GetChild(0).GetChild(4).GetComponent<Button>().interactable = dailyMissions.GetCanChangeMission();
        }
    }

    public void ToggleMissionPanel()
    {
        // activeInHierarchy reflects the parent, so this flips the parent's visibility.
        dailyMissionsPanel.parent.gameObject.SetActive(!dailyMissionsPanel.gameObject.activeInHierarchy);
    }

    public void ToggleRewardsPanel()
    {
        dailyRewardsPanel.parent.gameObject.SetActive(!dailyRewardsPanel.gameObject.activeInHierarchy);
    }

    public void GiveMissionReward(int index)
    {
        // The claim button's world position is passed along with the index when the mission is
        // completed.
        dailyMissions.CompleteMission(index, dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2).position);
        // StartCoroutine runs the coroutine up to its first yield at once, so the warning badge
        // and button state update before SaveData.
        StartCoroutine(GiveMissionRewardCoroutine(index));

        GameManager.Instance.SaveData();

        // A claimed mission raises its own event, so CanvasGeneralController plays the mission
        // sound and the daily gift's listeners are not told.
        if(onMissionRewardGiven!=null)
        {
            onMissionRewardGiven();
        }
    }

    private IEnumerator GiveMissionRewardCoroutine(int index)
    {
        missionWarning.SetActive(dailyMissions.IsAnyMissionComplete());

        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2).GetComponent<Animation>().Play("Botones_Click");
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2).GetComponent<Button>().interactable = false;

        // The shared particle system is borrowed from the daily reward and recoloured green for
        // mission claims.
        particulaDailyReward.transform.SetParent(dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2));

        ParticleSystem.MainModule aux = particulaDailyReward.main;
        aux.startColor = new Color(156f / 255f, 255f / 255f, 148f / 255f);

        particulaDailyReward.transform.localPosition = new Vector3(0, 0, 0);
        particulaDailyReward.transform.localScale = new Vector3(1, 1, 1);

        particulaDailyReward.Play();

        DateTime auxTime = GlobalDateTime.GetOnlineDateTime();
        TimeSpan diff = auxTime.Subtract(GameManager.Instance.player.GetLastDate());

        // Countdown for the freed slot, computed from the mission list's Capacity minus its Count
        // times 24, less the hours part of the elapsed time.
        dailyMissionsPanel.GetChild(index).GetChild(1).GetChild(1).GetComponent<Text>().text =
                string.Format(Localization.GetString(GameManager.Instance.GameLanguage, "Missions.NextMission"), (dailyMissions.GetMissions().Capacity - dailyMissions.GetMissions().Count) * 24 - diff.Hours);

        float lerp = 0f;

        do
        {
            lerp += Time.deltaTime * 8f;

            // The mission view squashes horizontally. It is then reset to full scale before being
            // hidden, so it appears normal the next time it is shown.
            dailyMissionsPanel.GetChild(index).GetChild(0).localScale = new Vector3(1f - lerp, 1f, 1f);

            yield return null;
        } while (lerp < 1f);

        dailyMissionsPanel.GetChild(index).GetChild(0).localScale = new Vector3(1f, 1f, 1f);
        dailyMissionsPanel.GetChild(index).GetChild(0).gameObject.SetActive(false);

        // The waiting view starts at zero width and grows back to full, giving a card-flip look.
        dailyMissionsPanel.GetChild(index).GetChild(1).localScale = new Vector3(0f, 1f, 1f);
        dailyMissionsPanel.GetChild(index).GetChild(1).gameObject.SetActive(true);
        lerp = 0;

        do
        {
            lerp += Time.deltaTime * 8f;

            if (lerp < 1)
            {
                dailyMissionsPanel.GetChild(index).GetChild(1).localScale = new Vector3(lerp, 1f, 1f);
            }
            else
            {
                dailyMissionsPanel.GetChild(index).GetChild(1).localScale = new Vector3(1f, 1f, 1f);
            }

            yield return null;
        } while (lerp < 1f);

        dailyMissionsPanel.GetChild(index).GetChild(1).localScale = new Vector3(1f, 1f, 1f);
        // Restores the claim button's scale after its click animation so the view is normal when a
        // new mission fills this slot.
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2).localScale = Vector3.one;
    }

    public void ChangeMission(int index)
    {
        // Both change buttons are disabled for the flip, which stops a second swap from starting
        // mid-animation.
        dailyMissionsPanel.GetChild(0).GetChild(0).GetChild(4).GetComponent<Button>().interactable = false;
        dailyMissionsPanel.GetChild(1).GetChild(0).GetChild(4).GetComponent<Button>().interactable = false;

        StartCoroutine(FlipMissionPanel(index));
    }

    private IEnumerator FlipMissionPanel(int index)
    {
        float lerp = 0;

        do
        {
            lerp += Time.deltaTime * 8f;

            // The slot shrinks to zero width first; the mission is swapped only while it is
            // invisible and then grows back.
            dailyMissionsPanel.GetChild(index).localScale = new Vector3(1f-lerp, 1f, 1f);

            yield return null;
        } while (lerp < 1f);

        dailyMissionsPanel.GetChild(index).localScale = new Vector3(0f, 1f, 1f);

        // The replacement mission from ChangeMission is written into the same view children that
        // FillMissionPanel uses.
        Missions aux = dailyMissions.ChangeMission(index);
        Debug.Log("Cambiada mision a: " + aux);

        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(0).GetComponent<Text>().text = Localization.GetString(GameManager.Instance.GameLanguage, "MISSIONS_TYPE." + aux.GetTipo());
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(1).GetComponent<Text>().text = aux.GetNumeroActual() + " / " + aux.GetNumeroTotal();
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2).GetComponent<Button>().interactable = aux.IsCompleted();
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(3).GetComponent<Image>().sprite = iconosMisiones[(int)aux.GetTipo()];
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(5).GetChild(0).GetComponent<TextMeshProUGUI>().text = aux.GetCantidad().ToString();
        dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(5).GetChild(1).GetComponent<Image>().sprite = recompensaSprites[(int)aux.GetTipoRecompensa()];

        lerp = 0;

        do
        {
            lerp += Time.deltaTime * 8f;

            dailyMissionsPanel.GetChild(index).localScale = new Vector3(lerp, 1f, 1f);

            yield return null;
        } while (lerp < 1f);

        dailyMissionsPanel.GetChild(index).localScale = new Vector3(1f, 1f, 1f);
    }

    public void AddMisionWithBills(int index)
    {
        // A new mission in an empty slot costs 5 diamonds; with fewer, the shop prompt (irTienda)
        // is shown instead.
        if (GameManager.Instance.player.GetDiamonds() >= 5)
        {
            Missions aux = dailyMissions.AddMission(index);

            GameManager.Instance.player.RemoveDiamonds(5);

            if(onBillSpent!=null)
            {
                // The waiting view's child 0 is passed as the object the spending animation
                // relates to.
                onBillSpent(5, dailyMissionsPanel.GetChild(index).GetChild(1).GetChild(0).gameObject);
            }

            dailyMissionsPanel.GetChild(index).GetChild(0).gameObject.SetActive(true);
            dailyMissionsPanel.GetChild(index).GetChild(1).gameObject.SetActive(false);

            dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(0).GetComponent<Text>().text = Localization.GetString(GameManager.Instance.GameLanguage, "MISSIONS_TYPE." + aux.GetTipo());
            dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(1).GetComponent<Text>().text = aux.GetNumeroActual() + " / " + aux.GetNumeroTotal();
            dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(2).GetComponent<Button>().interactable = aux.IsCompleted();
            dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(3).GetComponent<Image>().sprite = iconosMisiones[(int)aux.GetTipo()];
            dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(5).GetChild(0).GetComponent<TextMeshProUGUI>().text = aux.GetCantidad().ToString();
            dailyMissionsPanel.GetChild(index).GetChild(0).GetChild(5).GetChild(1).GetComponent<Image>().sprite = recompensaSprites[(int)aux.GetTipoRecompensa()];

            DateTime auxTime = GlobalDateTime.GetOnlineDateTime();
            TimeSpan diff = auxTime.Subtract(GameManager.Instance.player.GetLastDate());

            // Both slots' waiting-view countdowns are rewritten after the purchase, even if one of
            // them is hidden.
            dailyMissionsPanel.GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text =
                string.Format(Localization.GetString(GameManager.Instance.GameLanguage, "Missions.NextMission"), (dailyMissions.GetMissions().Capacity - dailyMissions.GetMissions().Count) * 24 - diff.Hours);
            dailyMissionsPanel.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>().text =
                string.Format(Localization.GetString(GameManager.Instance.GameLanguage, "Missions.NextMission"), (dailyMissions.GetMissions().Capacity - dailyMissions.GetMissions().Count) * 24 - diff.Hours);
        }
        else
        {
            irTienda.SetActive(true);
        }
    }
}
