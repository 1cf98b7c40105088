/*
 * Awake creates the PackTimeManager, and Update refreshes offer countdowns, visibility and store
 * prices at most once per real-time second. UpdateButtons writes quantity and price labels from
 * GameManager.Instance.precios, reusing one power-up button array for four item lists. A coin or
 * diamond purchase takes two calls: a Select method stores the item, its section, index and button
 * and opens the confirmation window, then ConfirmPurchase checks the balance, charges, raises the
 * spend event, grants by section and saves. Real-money purchases go straight to IAPManager, each
 * kind by its code offset plus the current offer or pack index.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home shop: sells what TiendaSettings lists for coins or diamonds behind a confirmation window,
/// and shows the real-money offers of its PackTimeManager. It also gives the network date to the
/// other Home screens, so it must sit on an object that is active when Home loads.
/// </summary>
public class TiendaController : MonoBehaviour
{
    // Amount spent and the object the spent coins or bills fly to (TopBarControl)
    public static Action<int, GameObject> onCoinWasted, onBillWasted;

    // Sections in TiendaSettings order, as CanvasGeneralController.OpenTienda numbers them
    private const int SeccionBolsas = 0;
    private const int SeccionEnergia = 1;
    private const int SeccionMonedas = 2;
    private const int SeccionPowerUps = 3;

    /// <summary>
    /// Indexed by the Seccion constants; ShowCategory activates exactly one and hides the rest.
    /// </summary>
    public GameObject[] secciones;

    // Item buttons: child 0 shows the quantity, child 1 the price
    public Button[] botonesBolsas;
    public Button[] botonesEnergia;
    public Button[] botonesMonedas;
    // Premonicion, Quesito, PorDos and Escarcha items one after another
    public Button[] botonesPowerUps;

    public GameObject purchaseConfirmationWindow;
    public TextMeshProUGUI confirmationQuantity, confirmationPrice;
    public GameObject confirmationCoinIcon, confirmationBillIcon;

    // Only the current offer of each kind is shown; the daily one only while its window is open
    public GameObject[] dailyOffers, weeklyOffers, monthlyOffers;
    public TextMeshProUGUI dailyOfferTime, weeklyOfferTime;
    public TextMeshProUGUI dailyOfferPrice, weeklyOfferPrice, monthlyOfferPrice;
    public TextMeshProUGUI[] packPrices;
    public TextMeshProUGUI[] billetesPrices, billetesCantidades;

    private PackTimeManager _packTime;
    /// <summary>
    /// Real time of the last offer refresh; starting at 0, the first Update refresh comes once a
    /// second has passed since startup.
    /// </summary>
    private float _lastTimeUpdate;

    /// <summary>
    /// Selection written only by SelectItem and read by ConfirmPurchase; each new selection
    /// replaces the last.
    /// </summary>
    private ItemTienda _selectedItem;
    private int _selectedSeccion;
    private int _selectedIndex;
    private GameObject _selectedButton;

    private void Awake()
    {
        // GetPackTime also creates the manager lazily, so screens asking for the date before Awake
        // still get one.
        GetPackTime();
    }

    private void Update()
    {
        // realtimeSinceStartup ignores time scale, so offers keep ticking while paused; after a
        // refresh at 10.2 s, the next comes on the first frame at 11.2 s or later.
        if (Time.realtimeSinceStartup - _lastTimeUpdate >= 1)
        {
            UpdateOffers();
        }
    }

    private PackTimeManager GetPackTime()
    {
        if (_packTime == null)
        {
            _packTime = new PackTimeManager();
        }
        return _packTime;
    }

    public DateTime GetCurrentDate()
    {
        return GetPackTime().GetCurrentDate();
    }

    // Used when the shop is already open
    public void ShowCategory(int seccion)
    {
        // An index outside 0-3 hides every section, and the diamond section, not being in this
        // array, is left as it is.
        for (int i = 0; i < secciones.Length; i++)
        {
            secciones[i].SetActive(i == seccion);
        }
        SetState(seccion);
    }

    // The shop now shows this section: a pending purchase is dropped
    public void SetState(int seccion)
    {
        HidePurchaseConfirmationWindow();
        // Labels are refilled for every section, not only the one shown.
        UpdateButtons();
    }

    public void UpdateButtons()
    {
        TiendaSettings precios = GameManager.Instance.precios;
        FillButtons(botonesBolsas, precios.bolsas, 0);
        FillButtons(botonesEnergia, precios.energia, 0);
        FillButtons(botonesMonedas, precios.monedas, 0);
        // Power-up lists share botonesPowerUps back to back: with two items each, Premonicion
        // fills buttons 0-1, Quesito 2-3, PorDos 4-5 and Escarcha 6-7.
        int n = FillButtons(botonesPowerUps, precios.powerUpsPremonicion, 0);
        n = FillButtons(botonesPowerUps, precios.powerUpsQuesito, n);
        n = FillButtons(botonesPowerUps, precios.powerUpsPorDos, n);
        FillButtons(botonesPowerUps, precios.powerUpsEscarcha, n);

        // Only diamond quantities come from settings; their prices are store prices set in
        // UpdateOffers.
        int[] billetes = { precios.billetes_1, precios.billetes_2, precios.billetes_3, precios.billetes_4 };
        for (int i = 0; i < billetesCantidades.Length; i++)
        {
            billetesCantidades[i].text = string.Format("{0:n0}", billetes[i]);
        }
        UpdateOffers();
    }

    /// <summary>
    /// Returns the next free button index: first 2 with 3 items writes buttons 2-4 and returns 5;
    /// prices are cast to int and grouped with the current culture's separators.
    /// </summary>
    private int FillButtons(Button[] botones, ItemTienda[] items, int first)
    {
        for (int i = 0; i < items.Length; i++)
        {
            Transform t = botones[first + i].transform;
            t.GetChild(0).GetComponent<TextMeshProUGUI>().text = "x" + items[i].quantityToReceive;
            t.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Format("{0:n0}", (int)items[i].price);
        }
        return first + items.Length;
    }

    private void UpdateOffers()
    {
        // Stamped first, so Update waits a full second after any refresh, including those started
        // by UpdateButtons.
        _lastTimeUpdate = Time.realtimeSinceStartup;
        PackTimeManager ptm = GetPackTime();
        // Offers are recalculated before the current indices are read.
        ptm.CalculateNextOffers();
        bool dailyOpen = ptm.IsDailyOfferDay();
        for (int i = 0; i < dailyOffers.Length; i++)
        {
            // Outside the daily window all daily offers hide, whatever the current index.
            dailyOffers[i].SetActive(dailyOpen && i == ptm.GetCurrentDailyOffer());
        }
        for (int i = 0; i < weeklyOffers.Length; i++)
        {
            weeklyOffers[i].SetActive(i == ptm.GetCurrentWeeklyOffer());
        }
        for (int i = 0; i < monthlyOffers.Length; i++)
        {
            monthlyOffers[i].SetActive(i == ptm.GetCurrentMonthlyOffer());
        }

        string time;
        // One label serves both states: time left while the daily offer is open, otherwise time
        // until it next opens.
        Utils.SecondsToHHMMSS(dailyOpen ? ptm.GetSecondsLeftForDailyOffer() : ptm.GetSecondsToNextDailyOffer(), out time);
        dailyOfferTime.text = time;
        Utils.SecondsToHHMMSS(ptm.GetSecondsToNextWeeklyOffer(), out time);
        weeklyOfferTime.text = time;

        // The store gives prices only once it is initialized
        IAPManager iap = GameManager.Instance.iap;
        if (iap.IsInitialized())
        {
            // Before initialization these texts keep their previous content.
            dailyOfferPrice.text = iap.GetDailyPackPrice(ptm.GetCurrentDailyOffer());
            weeklyOfferPrice.text = iap.GetWeeklyPackPrice(ptm.GetCurrentWeeklyOffer());
            monthlyOfferPrice.text = iap.GetMonthlyPackPrice(ptm.GetCurrentMonthlyOffer());
            for (int i = 0; i < packPrices.Length; i++)
            {
                packPrices[i].text = iap.GetPermanentPackPrice(i);
            }
            for (int i = 0; i < billetesPrices.Length; i++)
            {
                // Cash product i is store product i, the same index BuyBilletes buys.
                billetesPrices[i].text = iap.GetLocalizedProductPrice(i);
            }
        }
    }

    #region "Compras con monedas y billetes"

    // Bag tier 0..3
    public void SelectBolsa(int i)
    {
        SelectItem(SeccionBolsas, i, GameManager.Instance.precios.bolsas[i], botonesBolsas[i]);
    }

    public void SelectEnergia(int i)
    {
        SelectItem(SeccionEnergia, i, GameManager.Instance.precios.energia[i], botonesEnergia[i]);
    }

    public void SelectMonedas(int i)
    {
        SelectItem(SeccionMonedas, i, GameManager.Instance.precios.monedas[i], botonesMonedas[i]);
    }

    public void SelectPremonicion(int i)
    {
        SelectPowerUp(0, i);
    }

    public void SelectQuesito(int i)
    {
        SelectPowerUp(1, i);
    }

    public void SelectPorDos(int i)
    {
        SelectPowerUp(2, i);
    }

    public void SelectEscarcha(int i)
    {
        SelectPowerUp(3, i);
    }

    // Power-up index as in Inventory: 0 Premonicion, 1 Quesito, 2 PorDos, 3 Escarcha
    private void SelectPowerUp(int powerUp, int i)
    {
        TiendaSettings precios = GameManager.Instance.precios;
        ItemTienda[][] items = { precios.powerUpsPremonicion, precios.powerUpsQuesito, precios.powerUpsPorDos, precios.powerUpsEscarcha };
        // The button index skips the earlier power-up lists: Quesito item 1 with two Premonicion
        // items is button 3.
        int boton = i;
        for (int p = 0; p < powerUp; p++)
        {
            boton += items[p].Length;
        }
        // The power-up kind, not i, becomes _selectedIndex, so ConfirmPurchase adds to that kind;
        // i only picks the price and quantity.
        SelectItem(SeccionPowerUps, powerUp, items[powerUp][i], botonesPowerUps[boton]);
    }

    private void SelectItem(int seccion, int index, ItemTienda item, Button boton)
    {
        _selectedSeccion = seccion;
        _selectedIndex = index;
        _selectedItem = item;
        _selectedButton = boton.gameObject;

        confirmationQuantity.text = "x" + item.quantityToReceive;
        confirmationPrice.text = string.Format("{0:n0}", (int)item.price);
        // Exactly one currency icon shows: bills for hard-currency items, coins otherwise.
        confirmationCoinIcon.SetActive(!item.isHardCurrency);
        confirmationBillIcon.SetActive(item.isHardCurrency);
        purchaseConfirmationWindow.SetActive(true);
    }

    public void ConfirmPurchase()
    {
        PlayerData player = GameManager.Instance.player;
        // Price and quantity are read, then the window is hidden, so every attempt closes it, even
        // one that fails.
        int price = _selectedItem.price;
        int quantity = _selectedItem.quantityToReceive;
        HidePurchaseConfirmationWindow();

        // Too little currency changes nothing; short of coins, the coin section opens
        if (_selectedItem.isHardCurrency)
        {
            // Short of diamonds the method returns with nothing charged and no other section
            // opened.
            if (player.GetDiamonds() < price)
            {
                return;
            }
            player.RemoveDiamonds(price);
            // Spend events get the amount and the item's button, after charging and before
            // granting.
            if (onBillWasted != null)
                onBillWasted(price, _selectedButton);
        }
        else
        {
            if (player.GetCoins() < price)
            {
                ShowCategory(SeccionMonedas);
                return;
            }
            player.RemoveCoins(price);
            if (onCoinWasted != null)
                onCoinWasted(price, _selectedButton);
        }

        // The section stored by SelectItem picks the reward; bags and power-ups use _selectedIndex
        // as the tier or power-up kind.
        switch (_selectedSeccion)
        {
            case SeccionBolsas:
                player.GetInventory().AddBag(_selectedIndex, quantity);
                break;
            case SeccionEnergia:
                player.GetEnergy().RechargeEnergyAboveLimits(quantity);
                break;
            case SeccionMonedas:
                player.AddCoins(quantity);
                // Coin gains are also announced with the button's world position.
                if (DailyManager.onCoinGain != null)
                    DailyManager.onCoinGain(quantity, _selectedButton.transform.position);
                break;
            case SeccionPowerUps:
                player.GetInventory().AddPowerUp(_selectedIndex, quantity);
                break;
        }
        // Reached only after a completed purchase; the early returns save nothing.
        GameManager.Instance.SaveData();
    }

    public void HidePurchaseConfirmationWindow()
    {
        purchaseConfirmationWindow.SetActive(false);
    }

    #endregion

    #region "Compras con dinero real"

    // Cash packs billetes_1..4
    public void BuyBilletes(int i)
    {
        // Cash products sit at store indices 0-3 with no offset.
        GameManager.Instance.iap.BuyProductIndex(i);
    }

    // Permanent packs pack1..pack4
    public void BuyPack(int i)
    {
        IAPManager iap = GameManager.Instance.iap;
        iap.BuyProductIndex(iap.GetPermanentCodeOffset() + i);
    }

    public void BuyDailyOffer()
    {
        IAPManager iap = GameManager.Instance.iap;
        // The offer bought is the one current at the tap, read from the shared PackTimeManager.
        iap.BuyProductIndex(iap.GetDailyCodeOffset() + GetPackTime().GetCurrentDailyOffer());
    }

    public void BuyWeeklyOffer()
    {
        IAPManager iap = GameManager.Instance.iap;
        iap.BuyProductIndex(iap.GetWeeklyCodeOffset() + GetPackTime().GetCurrentWeeklyOffer());
    }

    public void BuyMonthlyOffer()
    {
        IAPManager iap = GameManager.Instance.iap;
        iap.BuyProductIndex(iap.GetMonthlyCodeOffset() + GetPackTime().GetCurrentMonthlyOffer());
    }

    #endregion
}
