/*
 * Sets up one level button on the level-select screen for a day of play, as unlocked, hidden
 * (locked) or completed with a star glove. Every level divisible by 5 is a match day, and each
 * level after a match day opens a week. UnlockLevel, HideLevel and DrawStars each store the level
 * number before ChangeIcon reads it, then set the day label, bag, materials and match-day star
 * counter "remaining/required". The unlock coroutines run on GameManager and wait for the week's
 * appearance animation before they place the seleccionTest graphic. SacaGuantes spawns glove
 * objects aimed at a match-day button, and GuanteDestroyed updates that button's counter.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelSelectorUI : MonoBehaviour
{
    /// <summary>
    /// Shared by every button, so no two non-match days pick the same icon until ClearDibujosTaken
    /// empties it. The 4 is only the starting capacity.
    /// </summary>
    private static List<int> dibujosTaken = new List<int> (4);
    public GameObject bolsa;
    [Space]
    public Sprite[] guantes, dibujosJornada;
    public Text jornadaNumber;
    public Image icono;
    public Text starsReqMatch;
    public Image guante;
    public Transform referenciaSeleccion;
    public Material greyMaterial, defaultMat;
    public GameObject seleccionTest, guanteObject;
    public Animation aparicionWeekLevelsAnim;
    public AudioSource sfx;
    public AudioClip clip;

    /// <summary>
    /// Written by UnlockLevel, HideLevel and DrawStars before they call ChangeIcon. ChangeIcon,
    /// GuanteDestroyed and LocalizeMyTexts read it.
    /// </summary>
    private int _levelNumber = 0;

    private void OnEnable()
    {
        // Subscribed only while enabled, so a language change re-labels only active buttons and
        // never reaches a disabled one.
        Settings.onLocalizationUpdate += LocalizeMyTexts;
    }

    private void OnDisable()
    {
        Settings.onLocalizationUpdate -= LocalizeMyTexts;
    }

    public void UnlockLevel(int levelIndex, bool alreadyOpen)
    {
        #region setting values
        this._levelNumber = levelIndex;
        this.ChangeIcon();
        // The label is rebuilt from the current language here, and again later by LocalizeMyTexts.
        this.jornadaNumber.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Day") + " " + levelIndex;
        this.bolsa.SetActive(GameManager.Instance.levelData[levelIndex].hasBag);
        this.GetComponent<Button>().interactable = true;
        #endregion

        #region settingMaterials
        //First day of the week: default materials and put the seleccion image behind it
        if ((levelIndex - 1) % 5 == 0)
        {
            this.icono.material = this.defaultMat;
            this.GetComponent<Image>().material = this.defaultMat;
            // Started on GameManager rather than on this component, so it keeps running if this
            // button's object is deactivated mid-wait.
            GameManager.Instance.StartCoroutine(this.ColocarGraficoSeleccion());
        }
        //if it's match day
        else if (levelIndex % 5 == 0)
        {
            //if the week wasn't unlocked
            if (!alreadyOpen)
            {
                seleccionTest.SetActive(false);
                // A new copy of the grey material, so the _EffectAmount fade in WaitForAnim
                // changes only this icon and not the shared asset.
                this.icono.material = new Material(this.greyMaterial);
                GameManager.Instance.StartCoroutine(this.WaitForAnim());
            }
            //if unlocked just put it red
            else
            {
                this.GetComponent<Image>().color = Color.red;
                this.icono.material = this.defaultMat;
                referenciaSeleccion.gameObject.SetActive(true);
                referenciaSeleccion.GetComponent<Animation>().Play();
            }
        }
        //if not a day with seleccion and it wasn't unlocked
        else if (!alreadyOpen)
        {
            this.seleccionTest.SetActive(false);
            // The icon and the background share one copy, which is also handed to the MoveObjectTo
            // added to seleccionTest.
            Material aux = new Material(this.greyMaterial);
            this.icono.material = aux;
            this.GetComponent<Image>().material = aux;
            GameManager.Instance.StartCoroutine(this.EsperarAnimacionAparicion(aux));
        }
        else
        {
            seleccionTest.SetActive(false);
            GameManager.Instance.StartCoroutine(EsperarAnimacionAparicion2());
        }
        #endregion

        //if it's match day change its values
        if (levelIndex % 5 == 0)
        {
            // The int subtraction runs before the string concatenation. With 12 total stars, 3
            // achieved and 10 required, the text is "9/10".
            this.starsReqMatch.text = GameManager.Instance.player.GetTotalStars() - GameManager.Instance.GetStarsAchieved() + "/" + GameManager.Instance.levelData[levelIndex].minStars;
        }

        this.guante.gameObject.SetActive(false);
    }

    private IEnumerator ColocarGraficoSeleccion()
    {
        // Both waits are needed: without the first, WaitWhile would pass at once if the appearance
        // animation has not started yet.
        yield return new WaitUntil(() => aparicionWeekLevelsAnim.isPlaying);
        yield return new WaitWhile(() => aparicionWeekLevelsAnim.isPlaying);

        #region settingSeleccionGraphics
        this.seleccionTest.transform.SetParent(this.referenciaSeleccion);
        this.seleccionTest.transform.position = this.referenciaSeleccion.position;
        RectTransform t = this.seleccionTest.GetComponent<RectTransform>();
        // Anchors spanning 0..1 with a zero sizeDelta stretch the graphic to fill
        // referenciaSeleccion exactly once it is reparented.
        t.anchorMin = Vector2.zero;
        t.anchorMax = Vector2.one;
        t.sizeDelta = new Vector2(0, 0); 
        #endregion

        this.seleccionTest.SetActive(true);
        this.seleccionTest.GetComponent<Animation>().Play();
    }

    private IEnumerator EsperarAnimacionAparicion(Material auxMat)
    {
        yield return new WaitUntil(() => aparicionWeekLevelsAnim.isPlaying);
        yield return new WaitWhile(() => aparicionWeekLevelsAnim.isPlaying);

        #region CONFIG_SELECCION_MOVEMENT
        seleccionTest.transform.SetParent(referenciaSeleccion);
        // A fresh MoveObjectTo component is added on each call to this coroutine.
        MoveObjectTo aux = this.seleccionTest.AddComponent<MoveObjectTo>();
        aux.speed = 2.5f;
        aux.scale = false;
        aux.destroy = false;
        aux.tempMaterial = auxMat;
        aux.SetDestination(this.referenciaSeleccion.gameObject);
        RectTransform t = this.seleccionTest.GetComponent<RectTransform>();
        t.anchorMin = Vector2.zero;
        t.anchorMax = Vector2.one;
        t.sizeDelta = new Vector2(0, 0); 
        #endregion

        this.seleccionTest.SetActive(true);
    }

    private IEnumerator EsperarAnimacionAparicion2()
    {
        yield return new WaitUntil(() => aparicionWeekLevelsAnim.isPlaying);
        yield return new WaitWhile(() => aparicionWeekLevelsAnim.isPlaying);

        #region CONFIG_SELECCION_MATERIAL
        seleccionTest.transform.SetParent(referenciaSeleccion);
        seleccionTest.transform.position = referenciaSeleccion.position;
        RectTransform t = this.seleccionTest.GetComponent<RectTransform>();
        t.anchorMin = Vector2.zero;
        t.anchorMax = Vector2.one;
        t.sizeDelta = new Vector2(0, 0);
        this.icono.material = this.defaultMat;
        this.GetComponent<Image>().material = this.defaultMat; 
        #endregion

        this.seleccionTest.SetActive(true);
        this.seleccionTest.GetComponent<Animation>().Play();
    }

    private IEnumerator EsperarAnimacionAparicion3()
    {
        yield return new WaitUntil(() => aparicionWeekLevelsAnim.isPlaying);
        yield return new WaitWhile(() => aparicionWeekLevelsAnim.isPlaying);

        this.seleccionTest.SetActive(true);
        this.seleccionTest.GetComponent<Animation>().Play();
    }

    private IEnumerator WaitForAnim()
    {
        //wait for the previous animation to start playing
        yield return new WaitWhile(() => LevelSelectUIController.animationPlaying == false);
        //and then for it to be done playing
        yield return new WaitUntil(() => LevelSelectUIController.animationPlaying == false);

        #region AnimUI
        this.referenciaSeleccion.localScale = Vector3.zero;
        this.referenciaSeleccion.gameObject.SetActive(true);

        float lerp = 0;
        do
        {
            // Advancing at twice deltaTime makes the reveal take about half a second.
            lerp += Time.deltaTime * 2;
            referenciaSeleccion.localScale = new Vector3(lerp, lerp, lerp);
            // Red and blue fall from 1 to 0, so the button fades from white to the red that
            // unlocked match days get in UnlockLevel.
            this.GetComponent<Image>().color = new Color(1, 1 - lerp, 1 - lerp);
            // Drives the grey material's effect from 1 down to 0 on this icon's own material copy.
            this.icono.material.SetFloat("_EffectAmount", 1 - lerp);
            yield return null;
        } while (lerp < 1.0f);

        referenciaSeleccion.GetComponent<Animation>().Play();
        icono.material = this.defaultMat;
        #endregion
    }

    /// <summary>
    /// Hides the selection graphic now and shows it again, replaying its animation, once the
    /// appearance animation has started and finished.
    /// </summary>
    public void BackFromVestuarioCanvas()
    {
        this.seleccionTest.SetActive(false);
        GameManager.Instance.StartCoroutine(EsperarAnimacionAparicion3());
    }

    public void HideLevel(int levelIndex)
    {
        this._levelNumber = levelIndex;
        this.ChangeIcon();
        this.jornadaNumber.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Day") + " " + levelIndex;
        // levelIndex can be past the end of levelData here, and then no bag is shown.
        if (levelIndex < GameManager.Instance.levelData.Count)
        {
            this.bolsa.SetActive(GameManager.Instance.levelData[levelIndex].hasBag);
        }
        else
        {
            this.bolsa.SetActive(false);
        }
        this.GetComponent<Button>().interactable = false;
        this.icono.material = this.greyMaterial;
        this.GetComponent<Image>().color = Color.white;
        this.GetComponent<Image>().material = this.greyMaterial;
        if (levelIndex % 5 == 0)
        {
            // GetLevelInfo gives a default LevelInfo past the end of levelData, as the bag lookup above allows for.
            this.starsReqMatch.text = GameManager.Instance.player.GetTotalStars() - GameManager.Instance.GetStarsAchieved() + "/" + GameManager.Instance.GetLevelInfo(levelIndex).minStars;
            this.referenciaSeleccion.gameObject.SetActive(false);
        }

        this.guante.gameObject.SetActive(false);
    }

    public void DrawStars(int stars, int levelIndex)
    {
        this._levelNumber = levelIndex;
        this.ChangeIcon();
        this.jornadaNumber.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Day") + " " + levelIndex;
        // The bag flies to the sidebar only for the level just played, and clearing the flag stops
        // it from animating again on a later redraw.
        if (GameManager.Instance.GetUserGotBag() && GameManager.Instance.currentLevel == levelIndex)
        {
            GameObject.Find("sidebar").GetComponent<BotBarControl>().AnimateBag(this.bolsa.GetComponent<RectTransform>());
            GameManager.Instance.SetUserGotBag(false);
        }

        // A bag stays visible until the level is completed with 3 stars.
        if (GameManager.Instance.levelData[levelIndex].hasBag && stars < 3)
        {
            this.bolsa.SetActive(true);
        }
        else
        {
            this.bolsa.SetActive(false);
        }
        if (levelIndex % 5 == 0)
        {
            this.starsReqMatch.text = GameManager.Instance.player.GetTotalStars() - GameManager.Instance.GetStarsAchieved() + "/" + GameManager.Instance.levelData[levelIndex].minStars;
            this.GetComponent<Image>().color = Color.red;
            this.referenciaSeleccion.gameObject.SetActive(false);
        }
        this.icono.material = this.defaultMat;
        this.GetComponent<Image>().material = this.defaultMat;
        this.GetComponent<Button>().interactable = true;
        this.guante.gameObject.SetActive(true);
        // stars must be at least 1: 1 star shows guantes[0], and 3 stars show guantes[2].
        this.guante.sprite = this.guantes[stars - 1];
    }

    private void ChangeIcon()
    {
        // Match days all draw from the same few icons: levels 5, 10, 15 and 20 give index 0, and
        // levels 25 to 40 give index 1.
        if (_levelNumber % 5 == 0)
        {
            this.icono.sprite = this.dibujosJornada[(_levelNumber - 1) / 20];
        }
        else
        {
            int dibujoIndex;
            // Picks random indices until it finds one no other button has taken yet, then records
            // it in the shared list.
            do
            {
                dibujoIndex = Random.Range(0, this.dibujosJornada.Length);
            } while (dibujosTaken.Contains(dibujoIndex));
            dibujosTaken.Add(dibujoIndex);
            this.icono.sprite = this.dibujosJornada[dibujoIndex];
        }
    }

    public void SetSeleccionPosition()
    {
        this.seleccionTest.transform.position = this.referenciaSeleccion.position;
    }

    public Vector3 GetReferenciaPosition()
    {
        return this.referenciaSeleccion.position;
    }

    public GameObject GetReferenciaObject()
    {
        return this.referenciaSeleccion.gameObject;
    }

    public GameObject GetReferenciaReqGuantes()
    {
        return this.starsReqMatch.gameObject;
    }

    public void SacaGuantes(int n, LevelSelectorUI partiaso)
    {
        StartCoroutine(SacarGuantes(n, partiaso));
    }

    /// <summary>
    /// Gloves start only after any scene change has finished, then appear one every 0.25 s. With n
    /// = 4, the last one spawns about 0.75 s after the first.
    /// </summary>
    private IEnumerator SacarGuantes(int n, LevelSelectorUI partiaso)
    {
        yield return new WaitWhile(() => SceneLoader.Instance.IsChangingScene());

        for (int i = 0; i < n; i++)
        {
            // Each glove is a new instance under the object named "Canvas", starting at this
            // button's glove and aimed at partiaso's star counter.
            MoveObjectTo aux = Instantiate(guanteObject, guante.transform.position, guante.transform.rotation, GameObject.Find("Canvas").transform).GetComponent<MoveObjectTo>();
            aux.partiaso = partiaso;
            aux.Destination = partiaso.GetReferenciaStarsReqMatch();
            if(sfx != null)
            {
                sfx.PlayOneShot(clip);
            }
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void GuanteDestroyed()
    {
        // Lowering the achieved count raises the "remaining" number: "9/10" becomes "10/10".
        GameManager.Instance.DecreaseStarsAchieved();
        starsReqMatch.text = GameManager.Instance.player.GetTotalStars() - GameManager.Instance.GetStarsAchieved() + "/" + GameManager.Instance.levelData[_levelNumber].minStars;
    }

    public GameObject GetReferenciaStarsReqMatch()
    {
        return this.starsReqMatch.gameObject;
    }

    /// <summary>
    /// Clears the shared list, so later ChangeIcon calls can pick icons that were in use before.
    /// </summary>
    public static void ClearDibujosTaken()
    {
        dibujosTaken.Clear();
    }

    private void LocalizeMyTexts()
    {
        this.jornadaNumber.text = Localization.GetString(GameManager.Instance.GameLanguage, "Label.Day") + " " + _levelNumber;
    }
}
