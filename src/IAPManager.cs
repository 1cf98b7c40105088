/*
 * Wraps Unity IAP for a fixed catalogue of fifteen consumable products. The constructor registers
 * every ID and starts store initialization; OnInitialized then stores the controller and
 * extensions, and purchases are refused until both are set. BuyProductIndex or BuyProductID shows
 * the loading screen and starts a purchase. The store answers either in ProcessPurchase, which
 * checks the receipt, maps the product ID back to its index and hands that index to GiveProduct,
 * or in OnPurchaseFailed, which hides the loading screen. GiveProduct grants the content, saves,
 * hides the loading screen and raises onProductPurchased with the index.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing.Extension;

public class IAPManager : IStoreListener
{
    private  IStoreController controller;
    private  IExtensionProvider extensions;
    /// <summary>
    /// Raised after each processed purchase with the product's index in productIDs, or -1 when the
    /// ID was not found.
    /// </summary>
    public static Action<int> onProductPurchased;
    private string[] productIDs;
    
    /// <summary>
    /// Start indices of each bundle group in productIDs: cash 0-3, permanent 4-7, daily 8-10,
    /// weekly 11-12, monthly 13-14. The switch in GiveProduct and the price getters rely on this
    /// order.
    /// </summary>
    private const int permanentPackOffset = 4;
    private const int dailyPackOffset = 8;
    private const int weeklyPackOffset = 11;
    private const int monthlyPackOffset = 13;

    public IAPManager()
    {
        productIDs = new string[]
        {
            //Cash Packs
            "billetes_1",
            "billetes_2",
            "billetes_3",
            "billetes_4",

            //Permanent Bundles (4)
            "com.b24.pack1",
            "com.b24.pack2",
            "com.b24.pack3",
            "com.b24.pack4",

            //Daily Bundles (3)
            "com.b24.dailypack1",
            "com.b24.dailypack2",
            "com.b24.dailypack3",

            //Weekly Bundles (2)
            "com.b24.weeklypack1",
            "com.b24.weeklypack2",

            //Monthly Bundles (2)
            "com.b24.monthlypack1",
            "com.b24.monthlypack2",
        };

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < productIDs.Length; i++)
        {
            // Every product, bundles included, is registered as consumable.
            builder.AddProduct(productIDs[i], ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    ~IAPManager()
    {

    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Store Listener failed to initialize: ");
        Debug.LogError(error.ToString());
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true; // Presume valid for platforms with no R.V.
        int productPurchased = -1;
        // Built anew for each purchase from the store data classes and the app identifier; a
        // rejected receipt surfaces as the IAPSecurityException caught below.
        var validator = new CrossPlatformValidator(
            GooglePlayTangle.Data(),
            AppleTangle.Data(),
            Application.identifier);
        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.

        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(e.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt receipt in result)
            {
                Debug.Log(receipt.productID);
                Debug.Log(receipt.purchaseDate);
                Debug.Log(receipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            // A rejected receipt skips the grant below.
            validPurchase = false;
        }
        if (validPurchase)
        {
            bool productFound = false;
            // The match is ordinal and case-sensitive, and the loop stops at the first hit; the
            // Firebase purchase event is logged only for a matched ID.
            for (int i = 0; i < productIDs.Length && !productFound; i++)
            {
                if (String.Equals(e.purchasedProduct.definition.id, productIDs[i], StringComparison.Ordinal))
                {
                    Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'",
                       e.purchasedProduct.definition.id));
                    productFound = true;
                    productPurchased = i;
                    FirebaseManager.Instance.LogPurchaseEvent(e.purchasedProduct.definition.id);
                }
            }

            // If no ID matched, productPurchased is still -1 here and GiveProduct runs with it.
            GiveProduct(productPurchased);
        }

        // Complete is returned for valid, rejected and unmatched purchases alike.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        SceneLoader.Instance.HideLoadingScreen();
        Debug.LogError("Purchase Failed on " + i.definition.id);
        Debug.LogError(p.ToString());

    }
    internal bool IsInitialized()
    {
        // True only after OnInitialized has run, since that is the only place these fields are
        // set.
        return controller != null && extensions != null;
    }
    internal string GetProductID(int product)
    {
        Debug.Log(product);
        // Out-of-range indices return "nope", which is not one of the registered IDs, so
        // BuyProductID then looks up an ID that was never added.
        if (product < productIDs.Length && product >= 0)
        {
            return productIDs[product];
        }
        else
        {
            return "nope";
        }
    }
    internal void BuyProductIndex(int index)
    {
        BuyProductID(GetProductID(index));
    }

    internal void BuyProductID(string productId)
    {
        Debug.Log(productId);
        // The loading screen goes up before the initialization check; GiveProduct or
        // OnPurchaseFailed hides it.
        SceneLoader.Instance.ShowLoadingScreen(false);
        if (IsInitialized())
        {
            Product product = controller.products.WithID(productId);

            // A product that exists but is not available to purchase is reported the same way as a
            // missing one.
            if (product != null && product.availableToPurchase)
            {
                controller.InitiatePurchase(product);
            }
            else {
                Debug.LogError("Product not found");
            }
        }
        else {
            Debug.LogError("BuyProductID FAIL. IAPManager Not initialized.");
        }
    }

    private void GiveProduct(int productPurchased)
    {
        // Indices 0-3 add the matching billetes amount from the price table as diamonds, and 4-14
        // grant a bundle through GivePack.
        switch (productPurchased)
        {
            case 0:
                GameManager.Instance.player.AddDiamonds((int)GameManager.Instance.precios.billetes_1);
                break;
            case 1:
                GameManager.Instance.player.AddDiamonds((int)GameManager.Instance.precios.billetes_2);
                break;
            case 2:
                GameManager.Instance.player.AddDiamonds((int)GameManager.Instance.precios.billetes_3);
                break;
            case 3:
                GameManager.Instance.player.AddDiamonds((int)GameManager.Instance.precios.billetes_4);
                break;

            //Permanent Packs
            case 4:
                GivePack(GameManager.Instance.precios.pack1);
                break;
            case 5:
                GivePack(GameManager.Instance.precios.pack2);
                break;
            case 6:
                GivePack(GameManager.Instance.precios.pack3);
                break;
            case 7:
                GivePack(GameManager.Instance.precios.pack4);
                break;

            //Daily Packs
            case 8:
                GivePack(GameManager.Instance.precios.daily1);
                break;
            case 9:
                GivePack(GameManager.Instance.precios.daily2);
                break;
            case 10:
                GivePack(GameManager.Instance.precios.daily3);
                break;

            //Weekly
            case 11:
                GivePack(GameManager.Instance.precios.weekly1);
                break;
            case 12:
                GivePack(GameManager.Instance.precios.weekly2);
                break;

            //Monthly
            case 13:
                GivePack(GameManager.Instance.precios.monthly1);
                break;
            case 14:
                GivePack(GameManager.Instance.precios.monthly2);
                break;

            default:
                break;
        }

        // Every index except 0 and 8 turns on no-ads: buying billetes_2 (index 1) or the first
        // weekly pack (11) sets it, while billetes_1 (0) and the first daily pack (8) do not.
        if(productPurchased != 0 && productPurchased != 8) 
        {
            GameManager.Instance.player.SetNoAds(true);
        }
        // Saving comes after all grants, so the saved data includes them.
        GameManager.Instance.SaveData();
        SceneLoader.Instance.HideLoadingScreen();
        if (onProductPurchased != null)
            onProductPurchased(productPurchased);
    }

    internal string GetLocalizedProductPrice(int i)
    {
        // Reads controller.products.all by position with no initialization check, so controller
        // must already be set by OnInitialized.
        return controller.products.all[i].metadata.localizedPriceString;
    }

    internal string GetPermanentPackPrice(int i)
    {
        return controller.products.all[permanentPackOffset+i].metadata.localizedPriceString;
    }

    internal string GetMonthlyPackPrice(int i)
    {
        return controller.products.all[monthlyPackOffset+i].metadata.localizedPriceString;
    }

    /// <summary>
    /// Each group getter adds its offset, e.g. GetWeeklyPackPrice(1) reads position 11 + 1 = 12.
    /// </summary>
    internal string GetWeeklyPackPrice(int i)
    {
        return controller.products.all[weeklyPackOffset+i].metadata.localizedPriceString;
    }

    internal string GetDailyPackPrice(int i)
    {
        return controller.products.all[dailyPackOffset+i].metadata.localizedPriceString;
    }

    /// <summary>
    /// These offsets turn a position within a group into the global index that BuyProductIndex
    /// expects and that onProductPurchased passes on.
    /// </summary>
    internal int GetPermanentCodeOffset()
    {
        return permanentPackOffset;
    }

    internal int GetDailyCodeOffset()
    {
        return dailyPackOffset;
    }

    internal int GetWeeklyCodeOffset()
    {
        return weeklyPackOffset;
    }

    internal int GetMonthlyCodeOffset()
    {
        return monthlyPackOffset;
    }

    public void RestorePurchases()
    {
    }

    private void GivePack(PackTienda pack)
    {
        // The pack's billetes value goes in as diamonds, and each bag entry adds cantidad bags of
        // its tier; power-ups and energy follow, with energy using RechargeEnergyAboveLimits.
        GameManager.Instance.player.AddDiamonds((int)pack.billetes);

        for (int i = 0; i < pack.bolsas.Length; i++)
        {
            GameManager.Instance.player.GetInventory().AddBag((int)pack.bolsas[i].tier, (int)pack.bolsas[i].cantidad);
        }

        GameManager.Instance.player.GetInventory().AddPowerUps((int)pack.powerUps);
        GameManager.Instance.player.GetEnergy().RechargeEnergyAboveLimits((int)pack.energy);
    }
}
