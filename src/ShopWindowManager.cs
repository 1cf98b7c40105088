/*
 * Switches the shop among four tabs: Monedas, Billetes, Bolsas and PowerUp. Each method shows its
 * own panel, gives its button the On sprite and a white label, and resets the other three buttons
 * to their Off sprite with black labels while hiding their panels. After any call exactly one tab
 * looks selected. The scroll bar is shown for Monedas and Billetes and hidden for Bolsas and
 * PowerUp.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWindowManager : MonoBehaviour
{
    public Image BotonMonedas, BotonBilletes, BotonBolsas, BotonPowerUp;
    public Text TextMonedas, TextBilletes, TextBolsas, TextPowerUp;
    /// <summary>
    /// Every button needs both its On and Off sprite assigned, since each method writes one of them
    /// to all four buttons.
    /// </summary>
    public Sprite BotonMonedasOn, BotonMonedasOff, BotonBilletesOn, BotonBilletesOff, BotonBolsasOn, BotonBolsasOff, BotonPowerUpOn, BotonPowerUpOff;

    public GameObject PanelMonedas, PanelBilletes, PanelBolsas, PanelPowerUp, ScrollBar;

    public void ActivarMonedas()
    {
        BotonMonedas.sprite = BotonMonedasOn;
        TextMonedas.color = Color.white;
        BotonBilletes.sprite = BotonBilletesOff;
        TextBilletes.color = Color.black;
        BotonBolsas.sprite = BotonBolsasOff;
        TextBolsas.color = Color.black;
        BotonPowerUp.sprite = BotonPowerUpOff;
        TextPowerUp.color = Color.black;

        // Every panel is set explicitly rather than tracking the previous tab, so the calls work
        // in any order and repeating one is harmless.
        PanelMonedas.SetActive(true);
        PanelBilletes.SetActive(false);
        PanelBolsas.SetActive(false);
        PanelPowerUp.SetActive(false);
        ScrollBar.SetActive(true);
    }

    public void ActivarBilletes()
    {
        BotonMonedas.sprite = BotonMonedasOff;
        TextMonedas.color = Color.black;
        BotonBilletes.sprite = BotonBilletesOn;
        TextBilletes.color = Color.white;
        BotonBolsas.sprite = BotonBolsasOff;
        TextBolsas.color = Color.black;
        BotonPowerUp.sprite = BotonPowerUpOff;
        TextPowerUp.color = Color.black;

        PanelMonedas.SetActive(false);
        PanelBilletes.SetActive(true);
        PanelBolsas.SetActive(false);
        PanelPowerUp.SetActive(false);
        ScrollBar.SetActive(true);
    }

    public void ActivarBolsas()
    {
        BotonMonedas.sprite = BotonMonedasOff;
        TextMonedas.color = Color.black;
        BotonBilletes.sprite = BotonBilletesOff;
        TextBilletes.color = Color.black;
        BotonBolsas.sprite = BotonBolsasOn;
        TextBolsas.color = Color.white;
        BotonPowerUp.sprite = BotonPowerUpOff;
        TextPowerUp.color = Color.black;

        PanelMonedas.SetActive(false);
        PanelBilletes.SetActive(false);
        PanelBolsas.SetActive(true);
        PanelPowerUp.SetActive(false);
        ScrollBar.SetActive(false);
    }

    public void ActivarPowerUp()
    {
        BotonMonedas.sprite = BotonMonedasOff;
        TextMonedas.color = Color.black;
        BotonBilletes.sprite = BotonBilletesOff;
        TextBilletes.color = Color.black;
        BotonBolsas.sprite = BotonBolsasOff;
        TextBolsas.color = Color.black;
        BotonPowerUp.sprite = BotonPowerUpOn;
        TextPowerUp.color = Color.white;

        PanelMonedas.SetActive(false);
        PanelBilletes.SetActive(false);
        PanelBolsas.SetActive(false);
        PanelPowerUp.SetActive(true);
        // All four methods repeat the full layout, so adding a tab means updating each of them and
        // adding new fields.
        ScrollBar.SetActive(false);
    }
}
