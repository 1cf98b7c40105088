using TMPro;
using UnityEngine;

// End-of-season pack offer: shows one of the permanent packs (TiendaSettings pack1..pack4) and
// buys it through the store.
public class PackUIController : MonoBehaviour
{
    public TextMeshProUGUI billetes;
    public TextMeshProUGUI powerUps;
    public TextMeshProUGUI energia;
    public TextMeshProUGUI precio;
    // One per bag tier
    public TextMeshProUGUI[] bolsas;

    private int _packIndex;

    public void SetPackIndex(int index)
    {
        _packIndex = index;
        TiendaSettings precios = GameManager.Instance.precios;
        PackTienda pack = index == 0 ? precios.pack1 : index == 1 ? precios.pack2 : index == 2 ? precios.pack3 : precios.pack4;

        billetes.text = string.Format("{0:n0}", (int)pack.billetes);
        powerUps.text = "x" + pack.powerUps;
        energia.text = "+" + pack.energy;
        int[] cantidades = new int[bolsas.Length];
        for (int i = 0; i < pack.bolsas.Length; i++)
        {
            cantidades[pack.bolsas[i].tier] += pack.bolsas[i].cantidad;
        }
        for (int i = 0; i < bolsas.Length; i++)
        {
            bolsas[i].text = "x" + cantidades[i];
        }
        // The store gives prices only once it is initialized
        IAPManager iap = GameManager.Instance.iap;
        precio.text = iap.IsInitialized() ? iap.GetPermanentPackPrice(index) : string.Empty;
    }

    public void BuyPack()
    {
        IAPManager iap = GameManager.Instance.iap;
        iap.BuyProductIndex(iap.GetPermanentCodeOffset() + _packIndex);
    }
}
