/*
 * Points one ScrollRect at different content panels and highlights the chosen tier tab. The four
 * tier methods swap only the content, keeping the current viewport. The four shop methods swap
 * content and viewport together. sc is fetched in Awake from the same GameObject, so every method
 * needs Awake to have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewManager : MonoBehaviour
{
    public RectTransform bronceScroll;
    public RectTransform plataScroll;
    public RectTransform oroScroll;
    public RectTransform legendarioScroll;

    public RectTransform buttonBronce;
    public RectTransform buttonPlata;
    public RectTransform buttonOro;
    public RectTransform buttonLegendario;

    public RectTransform CoinsViewport;
    public RectTransform CoinsScroll;

    public RectTransform BillsViewport;
    public RectTransform BillsScroll;


    public RectTransform BagsViewport;
    public RectTransform BagsScroll;

    public RectTransform PowerUpViewport;
    public RectTransform PowerUpScroll;

    private ScrollRect sc;
    private void Awake()
    {
        sc = GetComponent<ScrollRect>();
    }

    public void ActivateBronceScroll()
    {
        // The viewport stays as the last shop method set it.
        sc.content = bronceScroll;
    }
    public void ActivatePlataScroll()
    {
        sc.content = plataScroll;
    }
    public void ActivateOroScroll()
    {
        sc.content = oroScroll;
    }
    public void ActivateLegendarioScroll()
    {
        sc.content = legendarioScroll;
    }

    public void ResizeButtons(int buttonPressed)
    {
        // The chosen button gets full scale and the other three get 0.75 × 0.9; any value outside
        // 0–3 leaves all four as they are.
        switch (buttonPressed)
        {
            // 0 is bronce, 1 plata, 2 oro and 3 legendario, in the same order as the Activate
            // methods.
            case 0:
                buttonBronce.localScale = new Vector3(1, 1, 1);
                buttonPlata.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonOro.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonLegendario.localScale = new Vector3(0.75f, 0.9f, 1);
             break;
             case 1:
                buttonBronce.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonPlata.localScale = new Vector3(1, 1, 1);
                buttonOro.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonLegendario.localScale = new Vector3(0.75f, 0.9f, 1);
            break;
             case 2:
                buttonBronce.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonPlata.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonOro.localScale = new Vector3(1, 1, 1);
                buttonLegendario.localScale = new Vector3(0.75f, 0.9f, 1);
            break;
             case 3:
                buttonBronce.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonPlata.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonOro.localScale = new Vector3(0.75f, 0.9f, 1);
                buttonLegendario.localScale = new Vector3(1, 1, 1);
            break;
        }
        
    }

    public void ActivateCoinsScroll()
    {        
        sc.content = CoinsScroll;
        // Content and viewport are changed together so the ScrollRect clips to the panel that
        // belongs to this content.
        sc.viewport = CoinsViewport;
    }
    public void ActivateBillsScroll()
    {
        sc.content = BillsScroll;
        sc.viewport = BillsViewport;
    }
    public void ActivateBagScroll()
    {
        sc.content = BagsScroll;
        sc.viewport = BagsViewport;
    }
    public void ActivatePowerUpScroll()
    {
        sc.content = PowerUpScroll;
        sc.viewport = PowerUpViewport;
    }
}
