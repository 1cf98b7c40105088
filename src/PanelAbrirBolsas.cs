/*
 * Runs the bag-opening panel. It shows the count for each of the four bag tiers from the player's
 * inventory and animates the panel in from its button. OpenBag opens a bag or, when none is left,
 * the purchase panel. The counts refresh on enable and whenever AbrirBolsa.onOpenBag fires, and
 * the static events let other code react to the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelAbrirBolsas : MonoBehaviour {

    public Text[] textosCantidadBolsas;

    public AbrirBolsa bolsa;

    public GameObject panelCompraBolsas;

    public Transform botonAbrirPanel;

    public static System.Action onAbrirPanelBolsasButton;
    public static System.Action onOpenBag;

    public GameObject[] tapaderas;

    public Button cancelButton;

    public float openWindowSpeed=8;

    private void OnEnable()
    {
        AbrirBolsa.onOpenBag+=FillCantidadBolsas;
        FillCantidadBolsas();
    }

    private void OnDisable()
    {
        // Unsubscribing here keeps the static event from calling a disabled panel.
        AbrirBolsa.onOpenBag-=FillCantidadBolsas;
    }

    private void FillCantidadBolsas()
    {
        Inventory inv=GameManager.Instance.player.GetInventory();

        // Exactly four tiers are shown, so textosCantidadBolsas needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            textosCantidadBolsas[i].text =inv.GetBags(i).ToString();
        }
    }

    public void OpenBag(int tier)
    {
        if (GameManager.Instance.player.GetInventory().GetBags(tier) > 0)
        {
            bolsa.ChangeTier(tier);
            if (onOpenBag != null)
                onOpenBag();
            // During tutorial step 2 the panel closes itself right after a bag opens.
            if(HomeTutorialManager.GetCurrentTutorial() == 2)
            {
                transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            panelCompraBolsas.SetActive(true);
        }
    }

    public void TogglePanelAbrirBolsas()
    {
        if (onAbrirPanelBolsasButton != null)
            onAbrirPanelBolsasButton();
        // Uses activeInHierarchy, so an inactive ancestor makes this read false and turns the
        // parent on.
        transform.parent.gameObject.SetActive(!transform.parent.gameObject.activeInHierarchy);
    }
    
    public void AbrirPanelAbrirBolsas()
    {
        if(HomeTutorialManager.GetCurrentTutorial() == 2)
        {
            // In tutorial step 2 every cover is shown and cancelling is blocked. Otherwise covers
            // are hidden and cancelling is allowed.
            for (int i = 0; i < tapaderas.Length; i++)
            {
                tapaderas[i].SetActive(true);
            }
            cancelButton.interactable = false;
        }
        else
        {
            for (int i = 0; i < tapaderas.Length; i++)
            {
                tapaderas[i].SetActive(false);
            }
            cancelButton.interactable = true;
        }
        transform.parent.gameObject.SetActive(true);
        if (onAbrirPanelBolsasButton != null)
            onAbrirPanelBolsasButton();
        StartCoroutine(AbrirPanelAbrirBolsasCoroutine());
    }

    IEnumerator AbrirPanelAbrirBolsasCoroutine()
    {
        float lerp=0;

        // The panel's resting position, taken before the first step, so the pop-out ends where the
        // panel was placed.
        Vector3 destination=transform.position;

        do
        {
            // At the default openWindowSpeed of 8 the panel pops out of the button in about 1/8 s.
            lerp+=Time.deltaTime*openWindowSpeed;

            transform.position=Vector3.Lerp(botonAbrirPanel.position,destination,lerp);
            transform.localScale=Vector3.Lerp(Vector3.zero,Vector3.one,lerp);

            yield return null;

        } while(lerp<1);

        // Sets the exact final position and scale whatever the last step's lerp was.
        transform.position=destination;
        transform.localScale=new Vector3(1,1,1);
    }

    public void CloseAbrirBolsasPanel()
    {
        StartCoroutine(CloseAbrirBolsasPanelCoroutine());
    }

    IEnumerator CloseAbrirBolsasPanelCoroutine()
    {
        Animation aux=GetComponent<Animation>();

        aux.Play();

        // Waits for the closing Animation, which must exist on this object, before hiding the
        // parent.
        yield return new WaitWhile(()=> aux.isPlaying);

        transform.parent.gameObject.SetActive(false);

    }

    public void UpdateNumeroBolsas(int index)
    {
        textosCantidadBolsas[index].text=GameManager.Instance.player.GetInventory().GetBags(index).ToString();
    }
}
