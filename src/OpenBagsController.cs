using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Bag-opening screen. A bag chosen in PanelAbrirBolsas is opened at once (loot given and saved),
/// then the bag animation plays; its SalidaCarta event brings out the first card and each tap
/// sends the shown card to its slot and brings out the next. A tap after the last card closes the
/// screen. It listens while its own object is active, so bagMenu must be another object.
/// </summary>
public class OpenBagsController : MonoBehaviour
{
    public static Action<bool> onOpenBagMenuOpened;
    public static Action<int> onNewBag;

    public AbrirBolsa bolsa;
    public GameObject bagMenu;
    // Bag model clip with the OpeningBagAnimationEvents events
    public Animation bagAnimation;
    // CartaItemTienda prefab
    public GameObject cartaPrefab;
    // Where a card comes out of the bag
    public Transform salidaCartas;
    // Cards end here; it holds a placeholder at child 2*i for card i
    public Transform layoutCartas;
    public ParticleSystem particulasMonedas, particulasBilletes;
    public TextMeshProUGUI cantidadText;
    // Menu SFX: 0 click, 2 coins, 3 diamonds
    public SFX sfx;

    private LootBolsa[] _lootz;
    private List<CartaItemTienda> _cartas = new List<CartaItemTienda>();
    private CartaItemTienda _cartaFuera;
    private bool _salidaCarta;
    private bool _closing;

    private void OnEnable()
    {
        PanelAbrirBolsas.onOpenBag += OpenBag;
    }

    private void OnDisable()
    {
        PanelAbrirBolsas.onOpenBag -= OpenBag;
    }

    private void OpenBag()
    {
        int tier = bolsa.TierBolsa;
        bolsa.Abrir(out _lootz);
        GameManager.Instance.SaveData();

        _cartas.Clear();
        _cartaFuera = null;
        _salidaCarta = false;
        _closing = false;
        bagMenu.SetActive(true);
        if (onOpenBagMenuOpened != null)
            onOpenBagMenuOpened(true);
        // Raised after bagMenu is shown, so the bag model's listener is subscribed
        if (onNewBag != null)
            onNewBag(tier);
        bagAnimation.Play();
    }

    // Animation Event relay: the first card leaves the bag. A tap before it skips the wait.
    public void MarcarSalidaCarta()
    {
        if (_lootz == null || _salidaCarta)
            return;
        _salidaCarta = true;
        SacarCarta();
    }

    // Tap on the bag screen
    public void NextCard()
    {
        if (_lootz == null || _closing)
            return;
        if (!_salidaCarta)
        {
            MarcarSalidaCarta();
        }
        else if (_cartaFuera != null)
        {
            _cartaFuera.OnClick();
            _cartaFuera = null;
            if (_cartas.Count < _lootz.Length)
                SacarCarta();
        }
        else
        {
            StartCoroutine(CloseBagMenu());
        }
    }

    private void SacarCarta()
    {
        int i = _cartas.Count;
        LootBolsa loot = _lootz[i];
        CartaItemTienda carta = Instantiate(cartaPrefab, salidaCartas).GetComponent<CartaItemTienda>();
        carta.UpdateItem(loot);
        carta.SetNextParent(layoutCartas, i);
        carta.SetSFX(sfx, 0);
        TipoItem tipo = loot.GetTipoItem();
        if (tipo <= TipoItem.MONEDAS_LEGENDARIO)
        {
            carta.SetVFX(particulasMonedas, cantidadText);
            carta.SetSFXForParticles(sfx, 2);
        }
        else if (tipo <= TipoItem.BILLETES_LEGENDARIO)
        {
            carta.SetVFX(particulasBilletes, cantidadText);
            carta.SetSFXForParticles(sfx, 3);
        }
        _cartas.Add(carta);
        _cartaFuera = carta;
    }

    private IEnumerator CloseBagMenu()
    {
        _closing = true;
        for (int i = 0; i < _cartas.Count; i++)
        {
            _cartas[i].Disappear(0.05f * i);
        }
        yield return new WaitForSecondsRealtime(0.05f * _cartas.Count + 0.25f);
        _lootz = null;
        bolsa.TopBar.UpdateTopBar();
        bagMenu.SetActive(false);
        if (onOpenBagMenuOpened != null)
            onOpenBagMenuOpened(false);
    }
}
