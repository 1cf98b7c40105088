/*
 * Drives one equipment card in a scroll list: it fills in the bonus texts and part icon, and
 * chains the card's button clicks to the owning `RellenarScrollView` for sound and highlight.
 * `SetButtonCallback` must run before `SetTickActive(true)`, because it stores the controller and
 * part index that the highlight needs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class CartaEquipacion : MonoBehaviour
{
    public Text bonusParada;
    public Text bonusMonedas;
    public Image iconoParte;
    public GameObject exclamacion;
    public GameObject tick;
    public GameObject luzSeleccionado;
    private int _parte;
    private RellenarScrollView _scrollViewController;

    public void SetBonusParada(int bonus)
    {
        bonusParada.text = bonus.ToString();
    }

    public void SetBonusMonedas(int monedas)
    {
        bonusMonedas.text = monedas.ToString();
    }

    public void SetIconoParte(Sprite icono)
    {
        iconoParte.sprite = icono;
    }

    /// <summary>
    /// Listeners are added and never removed, so each call adds another full set; on click they run
    /// in order: the given action, the card animation, the click sound, then the highlight for this
    /// part.
    /// </summary>
    public void SetButtonCallback(UnityAction action, RellenarScrollView controller, int parte)
    {
        _scrollViewController = controller;
        _parte = parte;

        GetComponent<Button>().onClick.AddListener(action);

        GetComponent<Button>().onClick.AddListener(()=>GetComponent<Animation>().Play());
        GetComponent<Button>().onClick.AddListener(() => _scrollViewController.PlayClickSound());
        GetComponent<Button>().onClick.AddListener(() => _scrollViewController.ActivarLuz(luzSeleccionado,_parte));
    }

    public void SetIconoColor(Color c)
    {
        iconoParte.color = c;
    }

    /// <summary>
    /// Marks the card as new: forces the icon to white, shows the exclamation mark, and on the next
    /// click hides it and removes the piece from the player's new-equipment list.
    /// </summary>
    public void ActivateNewText(ushort tier,ushort indice,ushort parte)
    {
        iconoParte.color = Color.white;
        exclamacion.SetActive(true);
        GetComponent<Button>().onClick.AddListener(()=>exclamacion.SetActive(false));
        GetComponent<Button>().onClick.AddListener(()=>GameManager.Instance.player.RemoveNewEquipation(tier,indice,parte));
    }

    public void SetTickActive(bool b)
    {
        tick.SetActive(b);
        // Ticking the card also lights its highlight, as a click would; unticking leaves the light
        // as it is.
        if(b)
        {
            _scrollViewController.ActivarLuz(luzSeleccionado, _parte);
        }
    }
}
