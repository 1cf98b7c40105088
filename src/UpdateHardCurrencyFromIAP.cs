/*
 * Turns a completed in-app purchase into a hard-currency grant and drives the shop buttons'
 * animations. While enabled, it listens for purchases, looks up the amount for the product index
 * in GameManager's price table, and raises the static onIAPGiven with that amount and a screen
 * position. The animation methods share the purchaseButtons array, so each entry needs an
 * Animation with the "Botones_Click" and "BrilloMarcoTienda" clips.
 */
using System;
using UnityEngine;

public class UpdateHardCurrencyFromIAP : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the amount to give and the world position the reward starts from.
    /// </summary>
    public static Action<int, Vector3> onIAPGiven;
    public Transform[] purchaseButtons;
    public Transform offerPack;
    public GameObject tienda;

    void OnEnable()
    {
        // Pairing this with the unsubscribe in OnDisable keeps disabled instances from reacting to
        // purchases.
        IAPManager.onProductPurchased += OnProductPurchased;
    }

    void OnDisable()
    {
        IAPManager.onProductPurchased -= OnProductPurchased;
    }

    void OnProductPurchased(int product)
    {
        // Indices 0–3 are plain currency bundles and 4–14 read the pack, daily, weekly and monthly
        // entries. Any other index leaves this at 0 and still raises onIAPGiven; the casts drop
        // any fraction.
        int futbolinToGive = 0;
        switch (product)
        {
            case 0:
                futbolinToGive = (int)GameManager.Instance.precios.billetes_1;
                break;
            case 1:
                futbolinToGive = (int)GameManager.Instance.precios.billetes_2;
                break;
            case 2:
                futbolinToGive = (int)GameManager.Instance.precios.billetes_3;
                break;
            case 3:
                futbolinToGive = (int)GameManager.Instance.precios.billetes_4;
                break;
            case 4:
                futbolinToGive = (int)GameManager.Instance.precios.pack1.billetes;
                break;
            case 5:
                futbolinToGive = (int)GameManager.Instance.precios.pack2.billetes;
                break;
            case 6:
                futbolinToGive = (int)GameManager.Instance.precios.pack3.billetes;
                break;
            case 7:
                futbolinToGive = (int)GameManager.Instance.precios.pack4.billetes;
                break;
            case 8:
                futbolinToGive = (int)GameManager.Instance.precios.daily1.billetes;
                break;
            case 9:
                futbolinToGive = (int)GameManager.Instance.precios.daily2.billetes;
                break;
            case 10:
                futbolinToGive = (int)GameManager.Instance.precios.daily3.billetes;
                break;
            case 11:
                futbolinToGive = (int)GameManager.Instance.precios.weekly1.billetes;
                break;
            case 12:
                futbolinToGive = (int)GameManager.Instance.precios.weekly2.billetes;
                break;

            case 13:
                futbolinToGive = (int)GameManager.Instance.precios.monthly1.billetes;
                break;
            case 14:
                futbolinToGive = (int)GameManager.Instance.precios.monthly2.billetes;
                break;
            default:
                break;
        }

        if (onIAPGiven != null)
        {
            // With the shop open the position comes from purchaseButtons[product], so the array
            // needs an entry for each index bought there; otherwise the offer pack's position is
            // used.
            if (tienda.activeSelf)
                onIAPGiven(futbolinToGive, purchaseButtons[product].position);
                else
                    onIAPGiven(futbolinToGive, offerPack.position);
        }
    }

    public void ButtonPushPlay(int button)
    {
        StartCoroutine(PlayClickThenMarcoCR(button));
    }

    System.Collections.IEnumerator PlayClickThenMarcoCR(int button)
    {
        // Rewinding and sampling before Stop applies the glow's first frame at once, so the click
        // starts from the resting pose.
        Animation anim = purchaseButtons[button].GetComponent<Animation>();
        anim.Rewind("BrilloMarcoTienda");
        anim.Sample();
        anim.Stop();

        anim.Play("Botones_Click");
        yield return new WaitWhile(() => anim.isPlaying);
        anim.Rewind("Botones_Click");
        anim.Sample();
        anim.Stop();

        anim.Play("BrilloMarcoTienda");
    }

    public void PlayBrilloDelayed()
    {
        for (int i = 0; i < purchaseButtons.Length; i++)
            StartCoroutine(PlayBrilloDelayedCR(i, UnityEngine.Random.Range(0.0f, 2f)));
    }

    System.Collections.IEnumerator PlayBrilloDelayedCR(int i, float t)
    {
        yield return new WaitForSecondsRealtime(t);

        Animation anim = purchaseButtons[i].GetComponent<Animation>();
        // A button that is already animating, for example mid-click, is left alone.
        if (!anim.isPlaying)
            anim.Play();
    }

    /// <summary>
    /// Resets Glow anim to default
    /// </summary>
    public void ResetAnims()
    {
        for (int i = 0; i < purchaseButtons.Length; i++)
        {
            Animation anim = purchaseButtons[i].GetComponent<Animation>();
            anim.Rewind("BrilloMarcoTienda");
            anim.Sample();
            purchaseButtons[i].localScale = Vector3.one;
        }
    }
}
