/*
 * Keeps the menu top bar showing the player's energy, coins and bills. Events from DailyManager,
 * Missions, UpdateHardCurrencyFromIAP and TiendaController start a count coroutine that rolls the
 * text from the shown value to the new total, plus a burst of flying coin or bill prefabs. Energy
 * is polled about once a second while a recharge runs, with a looping fill on the lightning icon.
 * When no recharge is running, a scrolling texture is shown instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopBarControl : MonoBehaviour
{
    public TextMeshProUGUI cantidadVidas;

    public Text Monedas;
    public Text Billetes;

    public GameObject ReferenciaMonedas;
    public GameObject ReferenciaBilletes;

    public GameObject PrefabMoneda;
    public GameObject PrefabBillete;

    /// <summary>
    /// Start and target of the rolling counters; the displayed text, parsed back, is what a new
    /// count starts from.
    /// </summary>
    int nActualMonedas, nObjetivoMonedas, nActualBilletes, nObjetivoBilletes;
    /// <summary>
    /// Progress of each count, from 0 to 1.
    /// </summary>
    float lerpMonedas, lerpBilletes;

    /// <summary>
    /// True while a count coroutine runs; clearing it also ends the count loop early.
    /// </summary>
    bool animandoMonedas, animandoBilletes;

    /// <summary>
    /// Handles kept so that a new amount can stop the running count before starting another.
    /// </summary>
    Coroutine billCoroutine, coinsCoroutine;

    public Image rayoCharging;
    /// <summary>
    /// Fill of the charging icon, cycling from 0 to 1 while recharging.
    /// </summary>
    float fill;

    /// <summary>
    /// Vertical UV offset of the full-energy texture, kept in [0, 1).
    /// </summary>
    private float _fullRayoUV;
    public RawImage fullEnergy;

    private EnergyManager _energyManager;

    private bool _isRecharging;

    /// <summary>
    /// Time.time of the last energy poll; Update polls again once more than a second has passed.
    /// </summary>
    private float lastTimeUpdate;

    public GameObject panelInfoVidas;
    public TextMeshProUGUI infoVidasText;

    /// <summary>
    /// UV units per second: one full scroll takes about 3.3 seconds.
    /// </summary>
    private float fullEnergySpeed = 0.3f;

    /// <summary>
    /// True while the energy info panel is open; the energy text then refreshes every frame.
    /// </summary>
    private bool _checkingInfo;

    public ParticleSystem rayosEnergia;
    public SFX menuSFX;

    private void Start()
    {
        _fullRayoUV = 0;
        _energyManager = GameManager.Instance.player.GetEnergy();
        cantidadVidas.text = GameManager.Instance.player.GetEnergy().AString();
        Monedas.text = string.Format("{0:n0}", GameManager.Instance.player.GetCoins());
        Billetes.text = string.Format("{0:n0}", GameManager.Instance.player.GetDiamonds());
        _isRecharging = _energyManager.IsRecharging();

        rayosEnergia.transform.position = rayoCharging.transform.position;

        // The full-energy panel is shown only when no recharge is running.
        if (_isRecharging)
        {
            fullEnergy.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            fullEnergy.transform.parent.gameObject.SetActive(true);
        }
    }

    private void OnEnable()
    {
        EnergyManager.onEnergyGain += OnEnergyChange;
        EnergyManager.onEnergySpent += OnEnergyChange;
        DailyManager.onCoinGain += AddCoins;
        DailyManager.onBillGain += AddBills;
        DailyManager.onBillSpent += SpendBills;
        UpdateHardCurrencyFromIAP.onIAPGiven += AddBills;
        Missions.onCoinGain += AddCoins;
        Missions.onEnergyGain += OnEnergyGain;
        TiendaController.onCoinWasted += SpendCoins;
        TiendaController.onBillWasted += SpendBills;

        // Refreshes the text, since totals may have changed while the bar was disabled and
        // unsubscribed.
        UpdateTopBar();
    }


    private void OnDisable()
    {
        EnergyManager.onEnergyGain -= OnEnergyChange;
        EnergyManager.onEnergySpent -= OnEnergyChange;
        DailyManager.onCoinGain -= AddCoins;
        DailyManager.onBillGain -= AddBills;
        DailyManager.onBillSpent -= SpendBills;
        UpdateHardCurrencyFromIAP.onIAPGiven -= AddBills;
        Missions.onCoinGain -= AddCoins;
        Missions.onEnergyGain -= OnEnergyGain;
        TiendaController.onCoinWasted -= SpendCoins;
        TiendaController.onBillWasted -= SpendBills;
    }

    /// <summary>
    /// Any gain or spend refreshes the energy text and plays the pulse animation.
    /// </summary>
    private void OnEnergyChange(int quantity, int timeToRecharge)
    {
        UpdateEnergy();

        OnEnergyGain();
    }

    //SUPER GUARRO, PERO NO TIENE SENTIDO LLAMAR UPDATE CADA FRAME PARA ESTO
    private void Update()
    {
        if (_isRecharging)
        {
            // Polls the manager for finished recharges at most about once a second; between polls
            // only the fill animates.
            if (Time.time - lastTimeUpdate > 1)
            {
                _energyManager.CheckForRecharges();
                UpdateEnergy();
            }
            else
                AnimateUI();
        }
        else
            AnimateFullEnergy();
    }

    private void AnimateFullEnergy()
    {
        _fullRayoUV += Time.deltaTime * fullEnergySpeed;
        if (_fullRayoUV >= 1)
        {
            _fullRayoUV = 0;
        }
        fullEnergy.uvRect = new Rect(0, _fullRayoUV, 1, 1);

        if (_checkingInfo)
        {
            infoVidasText.text = _energyManager.ToString();
        }
    }

    private void UpdateEnergy()
    {
        // Stamping the time here restarts the one-second wait in Update.
        lastTimeUpdate = Time.time;
        cantidadVidas.text = _energyManager.AString();

        _isRecharging = _energyManager.IsRecharging();

        // When recharging ends, the fill is set to 1 and the full-energy panel returns; Update
        // then switches to AnimateFullEnergy.
        if (_isRecharging)
        {
            fill += 0.5f * Time.unscaledDeltaTime;
            if (fill > 1) fill = 0f;
            rayoCharging.fillAmount = fill;
            fullEnergy.transform.parent.gameObject.SetActive(false);

            if (_checkingInfo)
            {
                infoVidasText.text = _energyManager.ToString();
            }
        }
        else
        {
            fullEnergy.transform.parent.gameObject.SetActive(true);
            rayoCharging.fillAmount = 1;
        }
    }

    public void AnimateUI()
    {
        // Unscaled time keeps the fill moving even at time scale 0: it gains 0.5 per second and
        // wraps past 1, giving a two-second cycle.
        fill += 0.5f * Time.unscaledDeltaTime;
        if (fill > 1) fill = 0f;
        rayoCharging.fillAmount = fill;
        fullEnergy.transform.parent.gameObject.SetActive(false);

        if (_checkingInfo)
        {
            infoVidasText.text = _energyManager.ToString();
        }
    }

    public void UpdateTopBar()
    {
        cantidadVidas.text = GameManager.Instance.player.GetEnergy().AString();
        Monedas.text = string.Format("{0:n0}", GameManager.Instance.player.GetCoins());
        Billetes.text = string.Format("{0:n0}", GameManager.Instance.player.GetDiamonds());
    }

    /// <summary>
    /// Adds 500000 coins and 500000 diamonds to the player and sets the text directly, without the
    /// rolling count.
    /// </summary>
    public void DalnerixSoyRico()
    {
        GameManager.Instance.player.AddCoins(500000);
        GameManager.Instance.player.AddDiamonds(500000);
        UpdateTopBar();
    }

    #region "Monedas"

    public void AddCoins(int amount, Vector3 from)
    {
        // While a count runs, the new amount adds onto the pending target rather than the shown
        // value, so no earlier gain drops out of the target.
        if (animandoMonedas)
        {
            StopCoroutine(coinsCoroutine);
            nActualMonedas = nObjetivoMonedas;
            nObjetivoMonedas = nActualMonedas + amount;
            lerpMonedas = 0f;

            coinsCoroutine = StartCoroutine(SumaCoins(nObjetivoMonedas));
            StartCoroutine(AnimacionMonedas(from));
        }
        else
        {
            // NumberStyles.Number accepts the thousands separators that the "{0:n0}" format
            // writes.
            nActualMonedas = int.Parse(Monedas.text, NumberStyles.Number);
            nObjetivoMonedas = nActualMonedas + amount;
            lerpMonedas = 0f;

            coinsCoroutine = StartCoroutine(SumaCoins(nObjetivoMonedas));
            StartCoroutine(AnimacionMonedas(from));
        }
    }

    /// <summary>
    /// Spending lowers the target and sends the flying coins from the counter to obj.
    /// </summary>
    public void SpendCoins(int amount, GameObject obj)
    {
        if (animandoMonedas)
        {
            StopCoroutine(coinsCoroutine);
            nActualMonedas = nObjetivoMonedas;
            nObjetivoMonedas = nActualMonedas - amount;
            lerpMonedas = 0f;

            coinsCoroutine = StartCoroutine(SumaCoins(nObjetivoMonedas));
            StartCoroutine(AnimacionMonedas(obj));
        }
        else
        {
            nActualMonedas = int.Parse(Monedas.text, NumberStyles.Number);
            nObjetivoMonedas = nActualMonedas - amount;
            lerpMonedas = 0f;

            coinsCoroutine = StartCoroutine(SumaCoins(nObjetivoMonedas));
            StartCoroutine(AnimacionMonedas(obj));
        }
    }

    #endregion

    #region "Billetes"
    public void AddBills(int amount, Vector3 from)
    {
        if (animandoBilletes)
        {
            StopCoroutine(billCoroutine);
            nActualBilletes = nObjetivoBilletes;
            nObjetivoBilletes = nActualBilletes + amount;
            lerpBilletes = 0f;

            billCoroutine = StartCoroutine(SumaBilletes(nObjetivoBilletes));
            StartCoroutine(AnimacionBilletes(from));
        }
        else
        {
            nActualBilletes = int.Parse(Billetes.text, NumberStyles.Number);
            nObjetivoBilletes = nActualBilletes + amount;
            lerpBilletes = 0f;

            billCoroutine = StartCoroutine(SumaBilletes(nObjetivoBilletes));
            StartCoroutine(AnimacionBilletes(from));
        }
    }

    public void SpendBills(int amount, GameObject obj)
    {
        if (animandoBilletes)
        {
            StopCoroutine(billCoroutine);
            nActualBilletes = nObjetivoBilletes;
            nObjetivoBilletes = nActualBilletes - amount;
            lerpBilletes = 0f;

            billCoroutine = StartCoroutine(SumaBilletes(nObjetivoBilletes));
            StartCoroutine(AnimacionBilletes(obj));
        }
        else
        {
            nActualBilletes = int.Parse(Billetes.text, NumberStyles.Number);
            nObjetivoBilletes = nActualBilletes - amount;
            lerpBilletes = 0f;

            billCoroutine = StartCoroutine(SumaBilletes(nObjetivoBilletes));
            StartCoroutine(AnimacionBilletes(obj));
        }
    }

    #endregion

    #region "Cambios en referencia"

    /// <summary>
    /// Rolls the coin text from the shown number to objetivo over about one second of scaled time,
    /// playing clip 2 of menuSFX. The text is re-read at the start, so a count interrupted at 1,250
    /// on its way to 1,500 and given 200 more resumes from 1,250 toward 1,700.
    /// </summary>
    public IEnumerator SumaCoins(int objetivo)
    {
        animandoMonedas = true;

        nObjetivoMonedas = objetivo;
        nActualMonedas = int.Parse(Monedas.text, NumberStyles.Number);

        lerpMonedas = 0;

        //Reproducimos sonido
        menuSFX.PlaySFX(2);
        while (lerpMonedas < 1 && animandoMonedas)
        {
            // The cast truncates: going from 1000 to 1500, lerp 0.3 shows 1,150.
            int aux = (int)Mathf.Lerp(nActualMonedas, nObjetivoMonedas, lerpMonedas);
            Monedas.text = string.Format("{0:n0}", aux);
            lerpMonedas += Time.deltaTime * 1;
            yield return null;
        }
        // The final text is the player's stored coin total rather than objetivo.
        Monedas.text = string.Format("{0:n0}", GameManager.Instance.player.GetCoins());
        animandoMonedas = false;
    }

    /// <summary>
    /// Works like SumaCoins but plays clip 3, and the final text is the target itself rather than
    /// the player's stored diamonds.
    /// </summary>
    public IEnumerator SumaBilletes(int objetivo)
    {
        animandoBilletes = true;

        nObjetivoBilletes = objetivo;
        nActualBilletes = int.Parse(Billetes.text, NumberStyles.Number);

        lerpBilletes = 0;

        //Reproducimos sonido
        menuSFX.PlaySFX(3);
        while (lerpBilletes < 1 && animandoBilletes)
        {
            int aux = (int)Mathf.Lerp(nActualBilletes, nObjetivoBilletes, lerpBilletes);
            Billetes.text = string.Format("{0:n0}", aux);
            lerpBilletes += Time.deltaTime * 1;
            yield return null;

        }
        Billetes.text = string.Format("{0:n0}", nObjetivoBilletes);
        animandoBilletes = false;
    }


    #endregion

    public void StopAnim()
    {
        // Stops counts and flying-coin spawns alike; the text keeps whatever value it had reached.
        StopAllCoroutines();
        animandoBilletes = animandoMonedas = false;
    }

    #region "Animacion Visual a referencia"

    /// <summary>
    /// Spawns five coins 0.1 seconds apart, each jittered up to one unit from `from` on both axes,
    /// all flying to the coin counter.
    /// </summary>
    IEnumerator AnimacionMonedas(Vector3 from)
    {
        int i = 0;
        while (i < 5)
        {
            Vector3 posicionInicial = from + new Vector3(Random.Range(-1, 1f), Random.Range(-1, 1f), 0);
            GameObject moneda = Instantiate(PrefabMoneda, GameObject.Find("Canvas").transform);
            moneda.transform.position = posicionInicial;
            moneda.GetComponent<MoveObjectTo>().SetDestination(ReferenciaMonedas);
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }

    /// <summary>
    /// Reverse of the gain animation: coins start at the counter and, with shrink set before the
    /// destination, fly to `to`.
    /// </summary>
    IEnumerator AnimacionMonedas(GameObject to)
    {
        int i = 0;
        while (i < 5)
        {
            Vector3 posicionInicial = ReferenciaMonedas.transform.position;
            GameObject moneda = Instantiate(PrefabMoneda, GameObject.Find("Canvas").transform);
            moneda.transform.position = posicionInicial;

            moneda.GetComponent<MoveObjectTo>().shrink = true;
            moneda.GetComponent<MoveObjectTo>().SetDestination(to);
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }

    /// <summary>
    /// Bills start exactly at `from`, each turned by a random angle between -30 and 30 degrees.
    /// </summary>
    IEnumerator AnimacionBilletes(Vector3 from)
    {
        int i = 0;
        while (i < 5)
        {
            Vector3 posicionInicial = from;
            GameObject billete = Instantiate(PrefabBillete, GameObject.Find("Canvas").transform);
            billete.transform.position = posicionInicial;
            billete.transform.Rotate(new Vector3(0, 0, Random.Range(-30, 30f)));
            billete.GetComponent<MoveObjectTo>().SetDestination(ReferenciaBilletes);
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }

    IEnumerator AnimacionBilletes(GameObject to)
    {
        int i = 0;
        while (i < 5)
        {
            // Here the jitter is applied to the start point at the bill counter.
            Vector3 posicionInicial = ReferenciaBilletes.transform.position + new Vector3(Random.Range(-1, 1f), Random.Range(-1, 1f), 0);
            GameObject billete = Instantiate(PrefabBillete, GameObject.Find("Canvas").transform);
            billete.transform.position = posicionInicial;
            billete.transform.Rotate(new Vector3(0, 0, Random.Range(-30, 30f)));
            billete.GetComponent<MoveObjectTo>().shrink = true;
            billete.GetComponent<MoveObjectTo>().SetDestination(to);
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }

    #endregion

    /// <summary>
    /// Each call flips the info panel and fills in the current energy text at once.
    /// </summary>
    public void CheckInfoVidas()
    {
        _checkingInfo = !_checkingInfo;
        panelInfoVidas.SetActive(_checkingInfo);
        infoVidasText.text = _energyManager.ToString();
    }

    public void OnEnergyGain()
    {
        StartCoroutine(EnergyGain());
    }

    /// <summary>
    /// Plays two pulses of the lightning icon and replays the particles at each one. Each pulse
    /// scales from 1 to 1.35 and back at speed 4, about 0.25 seconds per half and one second in
    /// total.
    /// </summary>
    public IEnumerator EnergyGain()
    {

        float speed = 4;
        for (int i = 0; i < 2; i++)
        {
            rayosEnergia.Play();
            float lerp = 0;

            //LLENAR VIDA
            do
            {
                lerp += Time.deltaTime * speed;
                rayoCharging.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.35f, 1.35f, 1.35f), lerp);
                yield return null;
            } while (lerp < 1);

            lerp = 0;
            //COGER MAS POWAH
            do
            {
                lerp += Time.deltaTime * speed;
                rayoCharging.transform.localScale = Vector3.Lerp(new Vector3(1.35f, 1.35f, 1.35f), Vector3.one, lerp);
                yield return null;
            } while (lerp < 1);
            yield return null;
        }
    }
}
