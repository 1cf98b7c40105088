/*
 * Shows four power-up slots with their counts and availability, and runs the panel as a timed
 * window. Activate(true) fills the slots and raises onPowerUpsMatch. Update then drains a fill
 * image over 1.75 s of unscaled time, pausing while the game is paused, and closes the window when
 * it empties. UpdatePowerUpsPanel refreshes the slots and scales the panel open.
 * CerrarPanelPowerUps hides the info objects and deactivates the panel after its close animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PowerUpsManager : MonoBehaviour
{
    Inventory inventory;

    public Text[] quantities;
    public Image[] icons;
    public Button[] buttons;
    public GameObject[] infos;
    public Color unavailableColor;
    public Image fillingBall;

    float timeInit;
    bool _isActive;

    public GameObject powerUps;
    public float openWindowSpeed = 8;

    public static Action onPowerUpsMatch; 

    void OnActivate()
    {
        timeInit = 0;

        inventory = GameManager.Instance.player.GetInventory();
        // The slot count is fixed at four, so quantities and icons, and buttons when set, each
        // need at least four entries.
        for (int i = 0; i < 4; i++)
        {
            quantities[i].text = inventory.GetPowerUp(i).ToString();
            if (buttons != null)
            {
                buttons[i].interactable = inventory.GetPowerUp(i) > 0;
            }
            icons[i].color = inventory.GetPowerUp(i) > 0 ? Color.white : unavailableColor;
        }

        if (onPowerUpsMatch != null) onPowerUpsMatch();
    }

    public void Activate(bool v)
    {
        _isActive = v;
        powerUps.SetActive(_isActive);

        if (_isActive) {
            timeInit = Time.time;
            OnActivate();
        }
    }

    public void UpdatePowerUpsPanel()
    {
        inventory = GameManager.Instance.player.GetInventory();
        for (int i = 0; i < 4; i++)
        {
            quantities[i].text = inventory.GetPowerUp(i).ToString();
            icons[i].color = inventory.GetPowerUp(i) > 0 ? Color.white : unavailableColor;
        }

        powerUps.SetActive(true);
        StartCoroutine(AbrirPanelPowerUps());
    }

    IEnumerator AbrirPanelPowerUps()
    {
        Transform panel = powerUps.transform.GetChild(0);
        Vector3 finalPosition = panel.position;
        float lerp = 0;
        do
        {
            lerp += Time.deltaTime * openWindowSpeed;
            // Moves from this component's position and grows from zero scale. The last step may
            // pass 1, where Vector3.Lerp clamps, and the scale is then set exactly.
            panel.position = Vector3.Lerp(transform.position, finalPosition, lerp);
            panel.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, lerp);
            yield return null;
        } while (lerp < 1);

        panel.localScale = new Vector3(1, 1, 1);
    }

    public void CerrarPanelPowerUps()
    {
        foreach (GameObject go in infos)
        {
            go.SetActive(false);
        }

        StartCoroutine(CerrarPanelPowerUpsCoroutine());
    }

    public IEnumerator CerrarPanelPowerUpsCoroutine()
    {
        Animation closeAnimation = powerUps.transform.GetChild(0).GetComponent<Animation>();
        closeAnimation.Play();
        yield return new WaitWhile(() => closeAnimation.isPlaying);
        powerUps.SetActive(false); //cerrarlo cuando acabe la animacion de cierre
    }
    
    private void Update()
    {
      if (_isActive && !SlowMotionController.Instance.IsGamePaused()) {
            // timeInit counts unscaled seconds from zero, so the fill goes from 1 to 0 over 1.75 s
            // and is 0.5 after 0.875 s. Slow motion does not stretch the window.
            fillingBall.fillAmount = 1f - (timeInit / 1.75f);
            timeInit += Time.unscaledDeltaTime;

            if (fillingBall.fillAmount <= 0f) {
            Activate(false);
            }
      }
   }
}
