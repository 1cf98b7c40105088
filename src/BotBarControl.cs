/*
 * Bottom-bar UI. It shows the count of unopened bags, flags new equipment, and plays fly-to-target
 * animations for bags and power-ups. Bag-count and power-up handlers are hooked to static events
 * in OnEnable and removed in OnDisable, so they only fire while the bar is active. The
 * new-equipment handler lives from Start to OnDestroy instead. AnimateBag and DailyBagReward spawn
 * a bag image under the object named "Canvas" and hand it to MoveObjectTo to fly to the inventory
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BotBarControl : MonoBehaviour
{
  public Text textoBolsasPorAbrir;
  public GameObject bolsaAnimPrefab;
  public RectTransform inventoryTransform;
  public GameObject avisoEquipaciones;

  private RectTransform _instantiatedBolsa;
  private float animSpeed = 0.5f;

  /// <summary>
  /// Static flag set when a bag flight starts.
  /// </summary>
  public static bool animationPlaying = false;

  public GameObject referenciaPowerUps;

  public GameObject powerUpPrefab;
  public Sprite[] powerUpSprites;

  public Sprite[] bolsaSprites;

  #region Monobehaviour
  private void OnEnable()
  {
    // Refreshes once before subscribing, so changes made while the bar was disabled are still
    // shown.
    UpdateBolsasPorAbrir();
    Inventory.onAddedBag += UpdateBolsasPorAbrir;
    AbrirBolsa.onOpenBag += UpdateBolsasPorAbrir;
    Missions.onPowerUpGain += PowerUpGain;
    DailyManager.onPowerUpGain += PowerUpGain;
  }

  /// <summary>
  /// Static events keep their handlers, so each one must be removed here to stop calls into a
  /// disabled or destroyed bar.
  /// </summary>
  private void OnDisable()
  {
    Inventory.onAddedBag -= UpdateBolsasPorAbrir;
    AbrirBolsa.onOpenBag -= UpdateBolsasPorAbrir;
    Missions.onPowerUpGain -= PowerUpGain;
    DailyManager.onPowerUpGain -= PowerUpGain;
  }

  // Use this for initialization
  void Start()
  {
    // Sets the initial state of the exclamation mark. Later changes come through onNewEquipation.
    avisoEquipaciones.SetActive(!GameManager.Instance.player.IsNewEquipationsEmpty());
    PlayerData.onNewEquipation += ActivateExclamacionVestuario;
  }

  private void OnDestroy()
  {
    PlayerData.onNewEquipation -= ActivateExclamacionVestuario;
  }
  #endregion

  #region Updaters
  private void UpdateBolsasPorAbrir()
  {
    // The whole badge (the text's parent) is hidden at zero rather than showing "0".
    if (GameManager.Instance.player.GetInventory().GetAllBags() == 0)
    {
      textoBolsasPorAbrir.transform.parent.gameObject.SetActive(false);
    }
    else
    {
      textoBolsasPorAbrir.text = GameManager.Instance.player.GetInventory().GetAllBags().ToString();
      textoBolsasPorAbrir.transform.parent.gameObject.SetActive(true);
    }
  }
  #endregion

  #region Animation Functions

  internal void AnimateBag(RectTransform from)
  {
    animationPlaying = true;
    StartCoroutine(BolsaToInventory(from.position));
  }

  private IEnumerator BolsaToInventory(Vector2 from)
  {
    // Waits one frame, so the bag is spawned on the frame after AnimateBag was called.
    yield return null;
    _instantiatedBolsa = Instantiate(bolsaAnimPrefab, GameObject.Find("Canvas").transform).GetComponent<RectTransform>();
    
    int currWorld = GameManager.Instance.GetCurrentLevelInfo().world;

    // Sprite chosen by world from the current level info: worlds below 4 use sprite 0, below 8 use
    // sprite 1, others use sprite 2.
    if (currWorld < 4)
    {
      _instantiatedBolsa.GetComponent<Image>().sprite = bolsaSprites[0];
    }
    else if (currWorld < 8)
    {
      _instantiatedBolsa.GetComponent<Image>().sprite = bolsaSprites[1];
    }
    else
    {
      _instantiatedBolsa.GetComponent<Image>().sprite = bolsaSprites[2];
    }

    _instantiatedBolsa.position = from;
    _instantiatedBolsa.GetComponent<MoveObjectTo>().botbarControl = true;
    _instantiatedBolsa.GetComponent<MoveObjectTo>().SetDestination(inventoryTransform.gameObject);
  }

  internal void DailyBagReward(RectTransform from)
  {
    animationPlaying = true;
    StartCoroutine(BolsaToInventoryDaily(from.position));
  }

  private IEnumerator BolsaToInventoryDaily(Vector2 from)
  {
    yield return null;
    _instantiatedBolsa = Instantiate(bolsaAnimPrefab, GameObject.Find("Canvas").transform).GetComponent<RectTransform>();

    int currWorld = GameManager.Instance.player.GetCurrentWorld();

    // Uses the player's world with inclusive limits. For example, world 4 gets sprite 0 here but
    // sprite 1 in BolsaToInventory.
    if (currWorld <= 4)
    {
      _instantiatedBolsa.GetComponent<Image>().sprite = bolsaSprites[0];
    }
    else if (currWorld <= 8)
    {
      _instantiatedBolsa.GetComponent<Image>().sprite = bolsaSprites[1];
    }
    else
    {
      _instantiatedBolsa.GetComponent<Image>().sprite = bolsaSprites[2];
    }

    _instantiatedBolsa.position = from;
    _instantiatedBolsa.GetComponent<MoveObjectTo>().botbarControl = true;
    _instantiatedBolsa.GetComponent<MoveObjectTo>().SetDestination(inventoryTransform.gameObject);
  }

  

    #endregion


  public void ActivateExclamacionVestuario()
  {
    avisoEquipaciones.SetActive(!GameManager.Instance.player.IsNewEquipationsEmpty());
  }

  /// <summary>
  /// p indexes powerUpSprites and n is the amount gained. When n is 0 the label stays empty instead
  /// of showing "+0". The icon is spawned at pos and flown to referenciaPowerUps.
  /// </summary>
  private void PowerUpGain(int p, int n, Vector3 pos)
  {
    GameObject powerUp = Instantiate(powerUpPrefab, GameObject.Find("Canvas").transform);
    if (n != 0)
    {
      powerUp.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = "+" + n.ToString();
    }
    else
    {
      powerUp.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty;
    }
    powerUp.transform.position = pos;
    powerUp.GetComponent<Image>().sprite = powerUpSprites[p];
    powerUp.GetComponent<MoveObjectTo>().SetDestination(referenciaPowerUps);
  }
}
