/*
 * Dresses a 3D goalkeeper model from the player's equipment data and drives the locker-room
 * customization screen built around it. Each Vestir* method previews one part of one tier by
 * loading a texture from Resources through a path built from tier folder, set name and part
 * suffix, and stores that choice in the *Actual fields. In the Home scene each preview also
 * updates a comparison copy of the equipment, the bonus-difference arrows and the lock icons.
 * Guardar writes the previewed parts that are unlocked into the player's equipment and saves;
 * VestirEquipation redraws the saved equipment. Cinematic events temporarily swap in fixed
 * materials and restore them afterwards.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EquiparPortero : MonoBehaviour
{
    /// <summary>
    /// Part renderers whose material gets a "_Diffuse" texture; Calcetines is always driven
    /// together with Botas, from the same set name.
    /// </summary>
    public SkinnedMeshRenderer Camiseta;
    public SkinnedMeshRenderer Pantalon;
    public SkinnedMeshRenderer Calcetines;
    public SkinnedMeshRenderer Botas;
    public SkinnedMeshRenderer Guantes;
    /// <summary>
    /// Skin renderers: skin textures go to every entry, but only Piel[0] takes part in the
    /// cinematic material swap.
    /// </summary>
    public SkinnedMeshRenderer[] Piel;
    /// <summary>
    /// Shared material for legendary head props; VestirEquipation and VestirLegendarioCamiseta
    /// write their diffuse and optional normal map into it.
    /// </summary>
    public Material materialProps;

    /// <summary>
    /// Bones that legendary props are parented to: the head by default, LeftFemurBone for bonus 6,
    /// and the chest, spine and hip bones for the four extra props of bonus 8.
    /// </summary>
    public Transform HeadBone;
    public Transform LeftFemurBone;
    public Transform HipBone;
    public Transform ChestBone;
    public Transform Spine01Bone;
    public Transform Spine02Bone;

    /// <summary>
    /// Indexed by the shirt bonus value, so it needs an entry at every bonus a tier-4 shirt can
    /// carry.
    /// </summary>
    public GameObject[] LegendaryProps;
    /// <summary>
    /// Only indexes 0 to 3 are read, for the four extra props added with bonus 8.
    /// </summary>
    public GameObject[] TRexAdditionalProps;

    /// <summary>
    /// Skin textures that ChangeSkin cycles through; currentSkin indexes into this array and is
    /// saved by Guardar.
    /// </summary>
    public Texture[] skins;

    private int currentSkin;

    private const int desenfoque = 4;
    
    //Guardar refs
    private bool cambiadoCamiseta;
    /// <summary>
    /// Each cambiado* flag records whether the part last previewed is unlocked for the player;
    /// Guardar writes only flagged parts and DrawCandado shows a lock when the flag is false.
    /// </summary>
    private bool cambiadoPantalon;
    private bool cambiadoGuantes;
    private bool cambiadoBotas;
    /// <summary>
    /// Resources paths of the parts last previewed, such as "Oro/X/XShorts"; Guardar and the
    /// preview legendary check read them.
    /// </summary>
    private string camisetaActual;
    private string pantalonActual;
    private string calcetinesActual;
    private string BotasActual;
    private string guantesActual;
    /// <summary>
    /// Tiers stored here run 1 to 4 (bronze to legendary), one higher than the 0 to 3 tier index
    /// used by VestirParte and HasEquipacion.
    /// </summary>
    private int tierCamisetaActual;
    private int tierPantalonActual;
    private int tierGuantesActual;
    private int tierBotasActual;
    /// <summary>
    /// Bonus value per part; besides the Vestir* methods, the BonifTier* setters can overwrite it
    /// without redrawing.
    /// </summary>
    private int bonifCamisetaActual;
    private int bonifPantalonActual;
    private int bonifGuantesActual;
    private int bonifBotasActual;

    /// <summary>
    /// Every spawned legendary prop instance, so each redraw can destroy the previous ones; Start
    /// creates the list before the first VestirEquipation adds to it.
    /// </summary>
    List<GameObject> legendaryProp;

    public Text nombreText;
    public Text numeroText;
    public Text bonifParada;
    public Text bonifOro;
    public Text compareParada;
    public Text compareOro;
    public Sprite flecha;
    public Image compareParadaFlecha;
    public Image compareOroFlecha;

    /// <summary>
    /// Raised after a bronze or silver part is previewed in the Home scene.
    /// </summary>
    public static Action onEquipGear;

    PlayerData player;

    

    [Space, Header("Pelotas")]
    public GameObject hexagonalBall;
    public GameObject sphericalBall;
    public Material sphereMat;
    public Texture defaultBallTexture;

    bool cambiadoNombre;

    /// <summary>
    /// True only when the active scene is named "Home"; it gates comparison text, lock icons,
    /// backgrounds and set particles, which only that screen has.
    /// </summary>
    bool customizingCharacter = false;

    /// <summary>
    /// Rewritten by Guardar after the name or number changed.
    /// </summary>
    public RenderToTexture rtt;

    /// <summary>
    /// When true, player data comes from the PlayFabHandler object and the legendary ball texture
    /// goes to the renderer's own material instead of the shared sphereMat.
    /// </summary>
    public bool isCloudModel = false;
    
    /// <summary>
    /// Raised by Guardar after the data is saved.
    /// </summary>
    public static Action OnGuardarEquipacion;

    [Space, Header("Background vestuario")]
    public Image backgroundVestuario;
    public Sprite[] backgroundLegendarios;
    public Sprite backgroundNormal;

    /// <summary>
    /// Copy of the saved equipment that previews are written into; its bonification minus the saved
    /// one gives the difference shown by UpdateCompareText.
    /// </summary>
    Equipation equipacionParaComparar;

    /// <summary>
    /// Start moves this object to this transform's position over 0.5 on the Home screen.
    /// </summary>
    public Transform canvasReference;

    [Space, Header("Candados vestuario")]
    public GameObject candadoShirt;
    public GameObject candadoTrousers;
    public GameObject candadoShoes;
    public GameObject candadoGloves;

    /// <summary>
    /// Shown only while the checked equipment is a full legendary set of one kind.
    /// </summary>
    public GameObject particulasTodoLegendario;
    public ParticleSystem particulasEquiparseLegendario;
    /// <summary>
    /// Its CallBotonesCreadosOnClick receives tier index, bonus and part index so the scroll view
    /// matches what is dressed.
    /// </summary>
    public RellenarScrollView rellenarScrollView;

    public Animation saveTextAnim;

    /// <summary>
    /// Materials saved by VestirPorteroEquipo in slot order shirt, trousers, boots, socks, gloves,
    /// Piel[0], for RestaurarEquipacion to put back.
    /// </summary>
    private Material[] currentEquipationMaterials;

    /// <summary>
    /// Chooses the data source, dresses the saved equipment, fills name and number, and on the Home
    /// screen seeds the comparison copy and bonus text.
    /// </summary>
    void Start () 
    {
        customizingCharacter = SceneManager.GetActiveScene().name == "Home";

        if (!isCloudModel)
        {
            player = GameManager.Instance.player;
        }
        else
        {
            player = GameObject.Find("PlayFabHandler").GetComponent<PlayFabLoginHandler>().GetCloudData();
        }

        // Must exist before VestirEquipation, which adds legendary props to it.
        legendaryProp = new List<GameObject>();

        VestirEquipation();

        // Clears any flag set by a cinematic event that fired before Start, so no stale restore
        // runs.
        necesitaRestaurar = false;

        if (nombreText != null)
        {
            nombreText.text = player.GetName().ToUpper();
            numeroText.text = player.GetNumber().ToString();
        }
        
        if (customizingCharacter)
        {
            // A copy, so later preview Set* calls change only the comparison and not the saved
            // equipment.
            equipacionParaComparar = new Equipation(player.GetCurrentEquipation());

            UpdateBonifText(player.GetCurrentEquipation().GetCurrentBonification());
            StartCoroutine(Utils.MoveObjectTo(gameObject.transform, canvasReference.position, 0.5f));

        }
    }

    #region event cinemáticas
    /// <summary>
    /// Subscribed only while enabled, so a disabled model neither swaps nor restores materials
    /// during cinematics.
    /// </summary>
    private void OnEnable()
    {
        CinematicManager.onAnyScenePlayed += VestirEquipacionPortero;
        CinematicManager.onEntryEventEnded += RestaurarEquipacion;
    }

    private void OnDisable()
    {
        CinematicManager.onAnyScenePlayed -= VestirEquipacionPortero;
        CinematicManager.onEntryEventEnded -= RestaurarEquipacion;
    }

    /// <summary>
    /// On an ENTRY scene where the current level's EsTitular is false, swaps in the fixed materials
    /// and marks them for restoring when the entry event ends.
    /// </summary>
    void VestirEquipacionPortero (SCENE_MODE sc)
    {
        if(sc == SCENE_MODE.ENTRY)
        {
            Debug.Log(GameManager.Instance.GetCurrentLevelInfo().EsTitular());
            if (!GameManager.Instance.GetCurrentLevelInfo().EsTitular())
            {
                VestirPorteroEquipo();
                necesitaRestaurar = true;
            }
        }
    }

    /// <summary>
    /// Destroys the legendary props, keeps the current materials and assigns
    /// materialesPorteroNormal in the same slot order.
    /// </summary>
    void VestirPorteroEquipo()
    {
        if (legendaryProp != null)
        {
            foreach (GameObject temp in legendaryProp)
            {
                Destroy(temp);
            }
        }

        // Sized by materialesPorteroNormal, which therefore needs at least six entries for indexes
        // 0 to 5.
        currentEquipationMaterials = new Material[materialesPorteroNormal.Length];
        currentEquipationMaterials[0] = Camiseta.material;
        currentEquipationMaterials[1] = Pantalon.material;
        currentEquipationMaterials[2] = Botas.material;
        currentEquipationMaterials[3] = Calcetines.material;
        currentEquipationMaterials[4] = Guantes.material;
        currentEquipationMaterials[5] = Piel[0].material;

        Camiseta.material = materialesPorteroNormal[0];
        Pantalon.material = materialesPorteroNormal[1];
        Botas.material = materialesPorteroNormal[2];
        Calcetines.material = materialesPorteroNormal[3];
        Guantes.material = materialesPorteroNormal[4];
        Piel[0].material = materialesPorteroNormal[5];

    }

    /// <summary>
    /// Set only by VestirEquipacionPortero, so RestaurarEquipacion does nothing unless a swap
    /// happened first.
    /// </summary>
    bool necesitaRestaurar = false;
    public Material[] materialesPorteroNormal;

    //Se recuperan los materiales originales y se llama al método para restaurar equipación 
    void RestaurarEquipacion()
    {
        if (necesitaRestaurar)
        {
            Camiseta.material = currentEquipationMaterials[0];
            Pantalon.material = currentEquipationMaterials[1];
            Botas.material = currentEquipationMaterials[2];
            Calcetines.material = currentEquipationMaterials[3];
            Guantes.material = currentEquipationMaterials[4];
            Piel[0].material = currentEquipationMaterials[5];

            // Redrawing after the swap-back reloads part textures, props and skin, which the
            // swapped-in materials did not carry.
            VestirEquipation();
            ChangeSkin(player.GetCurrentEquipation().GetSkin());
            necesitaRestaurar = false;
        }
    }
    #endregion

    /// <summary>
    /// Shows both totals of the saved equipment with a leading "+".
    /// </summary>
    public void UpdateBonifText(BonificacionesDeTier bft)
    {
        bonifParada.text = "+" + bft.GetPuntosParada().ToString();
        bonifOro.text = "+" + bft.GetBonusOro().ToString();
    }

    /// <summary>
    /// Formats each difference by sign: above zero gives "+N" with a green upright arrow, below
    /// zero gives the number with its own minus sign and a red arrow turned 180 degrees, and zero
    /// clears text, sprite and colour. For example a save-point difference of -3 shows "-3" with a
    /// red downward arrow.
    /// </summary>
    public void UpdateCompareText(BonificacionesDeTier bft)
    {

        if (bft.GetPuntosParada() > 0)
        {
            compareParada.text = "+" + bft.GetPuntosParada().ToString();
            compareParadaFlecha.sprite = flecha;
            compareParadaFlecha.color = Color.green;
            compareParadaFlecha.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if(bft.GetPuntosParada() < 0)
        {
            compareParada.text = bft.GetPuntosParada().ToString();
            compareParadaFlecha.sprite = flecha;
            compareParadaFlecha.color = Color.red;
            compareParadaFlecha.transform.eulerAngles = new Vector3(0, 0, 180);
        }else
        {
            compareParada.text = string.Empty;
            compareParadaFlecha.sprite = null;
            compareParadaFlecha.color = Color.clear;

        }

        if (bft.GetBonusOro() > 0)
        {
            compareOro.text = "+" + bft.GetBonusOro().ToString();
            compareOroFlecha.sprite = flecha;
            compareOroFlecha.color = Color.green;
            compareOroFlecha.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if(bft.GetBonusOro() < 0)
        {
            compareOro.text = bft.GetBonusOro().ToString();
            compareOroFlecha.sprite = flecha;
            compareOroFlecha.color = Color.red;
            compareOroFlecha.transform.eulerAngles = new Vector3(0, 0, 180);
        }else
        {
            compareOro.text = string.Empty;
            compareOroFlecha.sprite = null;
            compareOroFlecha.color = Color.clear;
        }
    }

    /// <summary>
    /// Redraws the saved equipment: loads each part texture by its stored path, sets the prop
    /// textures when there is a prop, rebuilds legendary props and the background for a tier-4
    /// shirt, then applies the skin and checks for a full legendary set.
    /// </summary>
    public void VestirEquipation()
    {
        if (player.GetCurrentEquipation() != null)
        {
            Equipation equipacion = player.GetCurrentEquipation();

            Texture camiseta = Resources.Load<Texture>(equipacion.GetCamiseta());
            Texture pantalones = Resources.Load<Texture>(equipacion.GetPantalones());
            Texture calcetines = Resources.Load<Texture>(equipacion.GetCalcetines());
            Texture botas = Resources.Load<Texture>(equipacion.GetBotas());
            Texture guantes = Resources.Load<Texture>(equipacion.GetGuantes());

            Texture propTexture;
            if (equipacion.HasProp())
            {
                propTexture = Resources.Load<Texture>(equipacion.GetProp());
                materialProps.SetTexture("_Diffuse", propTexture);
                // The normal map path is the prop path plus "Normal"; when none loads, the
                // previous "_Normal" texture is left on the material.
                Texture normalMap = Resources.Load<Texture>(equipacion.GetProp() + "Normal");
                if (normalMap != null)
                {
                    materialProps.SetTexture("_Normal", normalMap);
                }
            }
            

            Camiseta.material.SetTexture("_Diffuse", camiseta);
            Pantalon.material.SetTexture("_Diffuse", pantalones);
            Calcetines.material.SetTexture("_Diffuse", calcetines);
            Botas.material.SetTexture("_Diffuse", botas);
            Guantes.material.SetTexture("_Diffuse", guantes);

            // Props and the legendary background depend only on the shirt's tier; tier 4 is
            // legendary.
            if (equipacion.GetTierCamiseta() == 4)
            {
                if (legendaryProp != null)
                {
                    foreach (GameObject temp in legendaryProp)
                    {
                        Destroy(temp);
                    }
                }

                // Bonus 6 is the one case whose prop goes on the left femur instead of the head.
                if (equipacion.GetBonusCamiseta() != 6)
                {
                    legendaryProp.Add(Instantiate(LegendaryProps[equipacion.GetBonusCamiseta()], HeadBone));

                    // Bonus 8 adds four extra props on chest, both spine bones and hip, so five
                    // instances are tracked.
                    if(equipacion.GetBonusCamiseta() == 8)
                    {
                        legendaryProp.Add(Instantiate(TRexAdditionalProps[0], ChestBone));
                        legendaryProp.Add(Instantiate(TRexAdditionalProps[1], Spine01Bone));
                        legendaryProp.Add(Instantiate(TRexAdditionalProps[2], Spine02Bone));
                        legendaryProp.Add(Instantiate(TRexAdditionalProps[3], HipBone));
                    }

                    
                }
                else
                {
                    legendaryProp.Add(Instantiate(LegendaryProps[equipacion.GetBonusCamiseta()], LeftFemurBone));
                }

                if (backgroundVestuario != null)
                    backgroundVestuario.sprite = backgroundLegendarios[equipacion.GetBonusCamiseta()];
            }
            else
            {
                if (legendaryProp != null)
                {
                    foreach (GameObject temp in legendaryProp)
                    {
                        Destroy(temp);
                    }
                }

                if (backgroundVestuario != null)
                {
                    backgroundVestuario.sprite = backgroundNormal;
                }
            }

            ChangeSkin(equipacion.GetSkin());
            CheckForFullLegendarySet();

        }
        else{
            Debug.Log("EquipationActual es null");
        }
    }

    /// <summary>
    /// Discards the preview: redraws the saved equipment, hides every lock, reselects the saved
    /// parts in the scroll view and resets the comparison to the saved state with both differences
    /// at zero.
    /// </summary>
    public void RestoreEquipation()
    {
        VestirEquipation();
        DrawCandado(-1);
        VestirParteRestoreEquipation();
        
        equipacionParaComparar = new Equipation(GameManager.Instance.player.GetCurrentEquipation());
        // A zero bonification takes the clearing branch of UpdateCompareText for both values.
        UpdateCompareText(new BonificacionesDeTier(0, 0));
    }

    /// <summary>
    /// Stored tiers run 1 to 4, so subtracting one gives the 0 to 3 index the scroll view expects;
    /// part indexes are 0 shirt, 1 trousers, 2 boots, 3 gloves. Calling this reaches the buttons'
    /// click handlers, which may dress the parts again.
    /// </summary>
    public void VestirParteRestoreEquipation()
    {
        Equipation equipacionActual = player.GetCurrentEquipation();
        rellenarScrollView.CallBotonesCreadosOnClick(equipacionActual.GetTierCamiseta() - 1, equipacionActual.GetBonusCamiseta(), 0);
        rellenarScrollView.CallBotonesCreadosOnClick(equipacionActual.GetTierPantalones() - 1, equipacionActual.GetBonusPantalon(), 1);
        rellenarScrollView.CallBotonesCreadosOnClick(equipacionActual.GetTierBotas() - 1, equipacionActual.GetBonusBotas(), 2);
        rellenarScrollView.CallBotonesCreadosOnClick(equipacionActual.GetTierGuantes() - 1, equipacionActual.GetBonusGuantes(), 3);
    }

    /// <summary>
    /// Decides which ball to show: a full legendary set of one kind gets the legendary ball and, on
    /// the Home screen, the set particles; anything else gets the default ball. With isPreview it
    /// checks an Equipation built from the *Actual fields, that is the parts currently shown rather
    /// than the saved ones.
    /// </summary>
    private void CheckForFullLegendarySet(bool isPreview = false)
    {
        Equipation equipacionActual;
        
        if (!isPreview)
        {
            equipacionActual = player.GetCurrentEquipation();
        }
        else
        {
            equipacionActual = new Equipation(false);
            equipacionActual.SetCamiseta(camisetaActual, tierCamisetaActual, bonifCamisetaActual, false);
            equipacionActual.SetPantalon(pantalonActual, tierPantalonActual, bonifPantalonActual, false);
            equipacionActual.SetGuantes(guantesActual, tierGuantesActual, bonifGuantesActual, false);
            equipacionActual.SetBotas(BotasActual, calcetinesActual, tierBotasActual, bonifBotasActual, false);

        }

        if (equipacionActual.IsLegendary())
        {
            if (equipacionActual.IsSameSet())
            {
                // DrawLegendaryBall derives the ball texture path from camisetaActual, so it is
                // filled from the saved shirt first.
                camisetaActual = equipacionActual.GetCamiseta();
                DrawLegendaryBall();
                if (customizingCharacter)
                {
                    particulasTodoLegendario.SetActive(true);
                }
                    
            }
            else
            {
                if (customizingCharacter)
                {
                    particulasTodoLegendario.SetActive(false);
                }

                DrawDefaultBall();
            }
        }
        else
        {
            if (customizingCharacter)
            {
                particulasTodoLegendario.SetActive(false);
            }

            DrawDefaultBall();
        }
    }

    /// <summary>
    /// Reads player from GameManager each call, so the number is set on the local player even when
    /// the model shows cloud data.
    /// </summary>
    public void CambiarDorsal(string n)
    {
        player = GameManager.Instance.player;

        // Only numbers from 1 to 99 are accepted; empty or non-numeric input is ignored.
        int numero;
        if (int.TryParse(n, out numero) && numero <= 99 && numero >= 1)
        {
            // Marks the text texture for rewriting in Guardar; the number itself is stored at
            // once, without waiting for Guardar.
            cambiadoNombre = true;
            player.SetNumber(numero);
            if (numeroText != null)
            {
                numeroText.text = n;
            }
        }

        
    }

    /// <summary>
    /// Accepts 1 to 8 characters with no spaces, stores the name in upper case and marks the text
    /// texture for rewriting; other input is ignored.
    /// </summary>
    public void CambiarNombre(string nuevoNombre)
    {
        player = GameManager.Instance.player;

        if (!nuevoNombre.Contains(" ") && nuevoNombre.Length > 0 && nuevoNombre.Length < 9)
        {
            nuevoNombre = nuevoNombre.ToUpper();
            cambiadoNombre = true;
            if (nombreText != null)
            {
                nombreText.text = nuevoNombre;
            }
            player.SetName(nuevoNombre);
        }
    }

    /// <summary>
    /// Previews a bronze shirt: removes legendary props, records path, tier 1 and bonus, looks up
    /// whether that shirt is unlocked, applies the texture and, on the Home screen, updates
    /// comparison, lock, background and the onEquipGear event.
    /// </summary>
    public void VestirBronceCamiseta(string equipacion, int bonif)
    {
        if (legendaryProp != null)
        {
            foreach (GameObject temp in legendaryProp)
            {
                Destroy(temp);
            }
        }

        bonifCamisetaActual = bonif;
        // Builds the path as tier folder, set folder and set name plus part suffix; for set "X"
        // that is "Bronce/X/XTshirt".
        camisetaActual = "Bronce/" + equipacion + "/" + equipacion + "Tshirt";
        tierCamisetaActual = 1;

        // Arguments are tier index (0 bronze to 3 legendary), bonus and part index (0 shirt, 1
        // trousers, 2 boots, 3 gloves); the result decides both the lock icon and whether Guardar
        // keeps this part.
        cambiadoCamiseta = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(0, bonif, 0);

        Texture camiseta = Resources.Load<Texture>(camisetaActual);

        Camiseta.material.SetTexture("_Diffuse", camiseta);
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetCamiseta(camisetaActual, tierCamisetaActual, bonifCamisetaActual, true);
            // Difference between the preview copy and the saved equipment, which UpdateCompareText
            // turns into arrows.
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(0);
            backgroundVestuario.sprite = backgroundNormal;

            if (onEquipGear != null)
            {
                onEquipGear();
            }
        }

        // Any non-legendary part breaks a full legendary set, so the default ball comes back.
        DrawDefaultBall();
    }

    /// <summary>
    /// Bronze counterpart for trousers with tier 1 and part index 1; same steps as the shirt minus
    /// prop and background handling.
    /// </summary>
    public void VestirBroncePantalon(string equipacion, int bonif)
    {
        bonifPantalonActual = bonif;
        pantalonActual = "Bronce/" + equipacion + "/" + equipacion + "Shorts";
        tierPantalonActual = 1;
        cambiadoPantalon = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(0, bonif, 1);
        Texture pantalon = Resources.Load<Texture>(pantalonActual);
        Pantalon.material.SetTexture("_Diffuse", pantalon);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetPantalon(pantalonActual, tierPantalonActual, bonifPantalonActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(1);

            if (onEquipGear != null)
            {
                onEquipGear();
            }
        }


    }

    /// <summary>
    /// Bronze gloves, part index 3; the texture path is built with the "Shorts" suffix used here.
    /// </summary>
    public void VestirBronceGuantes(string equipacion, int bonif)
    {
        bonifGuantesActual = bonif;
        guantesActual = "Bronce/" + equipacion + "/" + equipacion + "Shorts";
        tierGuantesActual = 1;
        cambiadoGuantes = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(0, bonif, 3);
        Texture guantes = Resources.Load<Texture>(guantesActual);
        Guantes.material.SetTexture("_Diffuse", guantes);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetGuantes(guantesActual, tierGuantesActual, bonifGuantesActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(3);
            if (onEquipGear != null)
            {
                onEquipGear();
            }
        }
    }

    /// <summary>
    /// Bronze boots, part index 2; boots and socks come from the same set, as "Shoes" and "Socks"
    /// paths.
    /// </summary>
    public void VestirBronceBotas(string equipacion, int bonif)
    {
        bonifBotasActual = bonif;

        BotasActual = "Bronce/" + equipacion + "/" + equipacion + "Shoes";
        calcetinesActual = "Bronce/" + equipacion + "/" + equipacion + "Socks";

        tierBotasActual = 1;
        cambiadoBotas = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(0, bonif, 2);
        Texture botas = Resources.Load<Texture>(BotasActual);
        Texture calcetines = Resources.Load<Texture>(calcetinesActual);
        Botas.material.SetTexture("_Diffuse", botas);
        Calcetines.material.SetTexture("_Diffuse", calcetines);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetBotas(BotasActual, calcetinesActual, tierBotasActual, bonifBotasActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(2);

            if (onEquipGear != null)
                onEquipGear();
        }
    }

    /// <summary>
    /// Silver version of the shirt preview: "Plata" folder, stored tier 2, tier index 1 for the
    /// unlock lookup.
    /// </summary>
    public void VestirPlataCamiseta(string equipacion, int bonif)
    {
        if (legendaryProp != null)
        {
            foreach (GameObject temp in legendaryProp)
            {
                Destroy(temp);
            }
        }

        bonifCamisetaActual = bonif;
        camisetaActual = "Plata/" + equipacion + "/" + equipacion + "Tshirt";
        tierCamisetaActual = 2;

        cambiadoCamiseta = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(1, bonif, 0);

        Texture camiseta = Resources.Load<Texture>(camisetaActual);

        Camiseta.material.SetTexture("_Diffuse", camiseta);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetCamiseta(camisetaActual, tierCamisetaActual, bonifCamisetaActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(0);
            backgroundVestuario.sprite = backgroundNormal;

            if (onEquipGear != null)
            {
                onEquipGear();
            }
        }
    }

    /// <summary>
    /// Silver trousers: tier 2, unlock lookup with tier index 1 and part index 1.
    /// </summary>
    public void VestirPlataPantalon(string equipacion, int bonif)
    {
        bonifPantalonActual = bonif;
        pantalonActual = "Plata/" + equipacion + "/" + equipacion + "Shorts";
        tierPantalonActual = 2;
        cambiadoPantalon = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(1, bonif, 1);
        Texture pantalon = Resources.Load<Texture>(pantalonActual);
        Pantalon.material.SetTexture("_Diffuse", pantalon);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetPantalon(pantalonActual, tierPantalonActual, bonifPantalonActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(1);


            if (onEquipGear != null)
            {
                onEquipGear();
            }
            
        }


    }

    /// <summary>
    /// Silver gloves: tier 2, part index 3, path built with the "Shorts" suffix.
    /// </summary>
    public void VestirPlataGuantes(string equipacion, int bonif)
    {
        bonifGuantesActual = bonif;
        guantesActual = "Plata/" + equipacion + "/" + equipacion + "Shorts";
        tierGuantesActual = 2;
        cambiadoGuantes = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(1, bonif, 3);
        Texture guantes = Resources.Load<Texture>(guantesActual);
        Guantes.material.SetTexture("_Diffuse", guantes);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetGuantes(guantesActual, tierGuantesActual, bonifGuantesActual, true);
            
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(3);

            if (onEquipGear != null)
            {
                onEquipGear();
            }
        }
    }

    /// <summary>
    /// Silver boots and socks: tier 2, part index 2.
    /// </summary>
    public void VestirPlataBotas(string equipacion, int bonif)
    {
        bonifBotasActual = bonif;
        BotasActual = "Plata/" + equipacion + "/" + equipacion + "Shoes";
        calcetinesActual = "Plata/" + equipacion + "/" + equipacion + "Socks";
        tierBotasActual = 2;
        cambiadoBotas = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(1, bonif, 2);
        Texture botas = Resources.Load<Texture>(BotasActual);
        Texture calcetines = Resources.Load<Texture>(calcetinesActual);
        Botas.material.SetTexture("_Diffuse", botas);
        Calcetines.material.SetTexture("_Diffuse", calcetines);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetBotas(BotasActual, calcetinesActual, tierBotasActual, bonifBotasActual, true);

            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(2);
            if (onEquipGear != null)
            {
                onEquipGear();
            }
        }
    }

    /// <summary>
    /// Gold version of the shirt preview: "Oro" folder, stored tier 3, tier index 2; this one does
    /// not raise onEquipGear.
    /// </summary>
    public void VestirOroCamiseta(string equipacion, int bonif)
    {
        if (legendaryProp != null)
        {
            foreach (GameObject temp in legendaryProp)
            {
                Destroy(temp);
            }
        }

        bonifCamisetaActual = bonif;
        camisetaActual = "Oro/" + equipacion + "/" + equipacion + "Tshirt";
        tierCamisetaActual = 3;

        cambiadoCamiseta = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(2, bonif, 0);

        Texture camiseta = Resources.Load<Texture>(camisetaActual);

        Camiseta.material.SetTexture("_Diffuse", camiseta);

        DrawDefaultBall();

        if (customizingCharacter)
        {
            equipacionParaComparar.SetCamiseta(camisetaActual, tierCamisetaActual, bonifCamisetaActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(0);
            backgroundVestuario.sprite = backgroundNormal;
        }
    }

    /// <summary>
    /// Gold trousers: tier 3, part index 1, no onEquipGear.
    /// </summary>
    public void VestirOroPantalon(string equipacion, int bonif)
    {
        bonifPantalonActual = bonif;
        pantalonActual = "Oro/" + equipacion + "/" + equipacion + "Shorts";
        tierPantalonActual = 3;
        cambiadoPantalon = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(2, bonif, 1);
        Texture pantalon = Resources.Load<Texture>(pantalonActual);
        Pantalon.material.SetTexture("_Diffuse", pantalon);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            
            equipacionParaComparar.SetPantalon(pantalonActual, tierPantalonActual, bonifPantalonActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(1);
        }

    }

    /// <summary>
    /// Gold gloves: tier 3, part index 3, path with the "Shorts" suffix.
    /// </summary>
    public void VestirOroGuantes(string equipacion, int bonif)
    {
        bonifGuantesActual = bonif;
        guantesActual = "Oro/" + equipacion + "/" + equipacion + "Shorts";
        tierGuantesActual = 3;
        cambiadoGuantes = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(2, bonif, 3);
        Texture guantes = Resources.Load<Texture>(guantesActual);
        Guantes.material.SetTexture("_Diffuse", guantes);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetGuantes(guantesActual, tierGuantesActual, bonifGuantesActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(3);
        }
    }

    /// <summary>
    /// Gold boots and socks: tier 3, part index 2.
    /// </summary>
    public void VestirOroBotas(string equipacion, int bonif)
    {
        bonifBotasActual = bonif;
        BotasActual = "Oro/" + equipacion + "/" + equipacion + "Shoes";
        calcetinesActual = "Oro/" + equipacion + "/" + equipacion + "Socks";
        tierBotasActual = 3;
        cambiadoBotas = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(2, bonif, 2);
        Texture botas = Resources.Load<Texture>(BotasActual);
        Texture calcetines = Resources.Load<Texture>(calcetinesActual);
        Botas.material.SetTexture("_Diffuse", botas);
        Calcetines.material.SetTexture("_Diffuse", calcetines);
        DrawDefaultBall();
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetBotas(BotasActual, calcetinesActual, tierBotasActual, bonifBotasActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(2);
        }
    }

    /// <summary>
    /// Previews a legendary shirt: plays the equip particles at the shirt lock, applies shirt and
    /// prop textures, rebuilds the props on the bones, checks the previewed set and on the Home
    /// screen sets comparison, lock and the background for this bonus.
    /// </summary>
    public void VestirLegendarioCamiseta(string equipacion, int bonif)
    {
        particulasEquiparseLegendario.transform.position = candadoShirt.transform.position;
        particulasEquiparseLegendario.Play();
        Debug.Log("Vistiendo camiseta: " + equipacion + ", " + bonif);
        bonifCamisetaActual = bonif;
        camisetaActual = "Legendario/" + equipacion + "/" + equipacion + "Tshirt";
        tierCamisetaActual = 4;

        cambiadoCamiseta = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(3, bonif, 0);

        Texture camiseta = Resources.Load<Texture>(camisetaActual);

        Camiseta.material.SetTexture("_Diffuse", camiseta);

        // Removing the last 6 characters strips "Tshirt": "Legendario/X/XTshirt" becomes
        // "Legendario/X/X", so the prop is loaded from "Legendario/X/XProp".
        Texture propTexture = Resources.Load<Texture>(camisetaActual.Substring(0, camisetaActual.Length - 6) + "Prop");
        materialProps.SetTexture("_Diffuse", propTexture);

        Texture normalMap = Resources.Load<Texture>(camisetaActual.Substring(0, camisetaActual.Length - 6) + "PropNormal");
        if(normalMap != null)
        {
            materialProps.SetTexture("_Normal", normalMap);
        }

        foreach (GameObject temp in legendaryProp)
        {
            Destroy(temp);
        }

        // Clearing after destroying keeps the list holding only live instances for the next
        // rebuild.
        legendaryProp.Clear();

        if (bonif != 6)
        {
            legendaryProp.Add(Instantiate(LegendaryProps[bonif], HeadBone));
            if (bonif == 8)
            {
                legendaryProp.Add(Instantiate(TRexAdditionalProps[0], ChestBone));
                legendaryProp.Add(Instantiate(TRexAdditionalProps[1], Spine01Bone));
                legendaryProp.Add(Instantiate(TRexAdditionalProps[2], Spine02Bone));
                legendaryProp.Add(Instantiate(TRexAdditionalProps[3], HipBone));
            }
        }
        else
        {
            legendaryProp.Add(Instantiate(LegendaryProps[bonif], LeftFemurBone));
        }

        // Runs in preview mode so the set check sees this new shirt together with the other parts
        // currently shown.
        CheckForFullLegendarySet(true);
        
        if (customizingCharacter)
        {
            equipacionParaComparar.SetCamiseta(camisetaActual, tierCamisetaActual, bonifCamisetaActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(0);
            // backgroundLegendarios is indexed by bonus, so it needs an entry for every legendary
            // bonus.
            backgroundVestuario.sprite = backgroundLegendarios[bonif];

        }

    }

    /// <summary>
    /// Legendary trousers: tier 4, part index 1, particles at the trousers lock, then the preview
    /// set check.
    /// </summary>
    public void VestirLegendarioPantalon(string equipacion, int bonif)
    {
        particulasEquiparseLegendario.transform.position = candadoTrousers.transform.position;
        particulasEquiparseLegendario.Play();
        bonifPantalonActual = bonif;
        pantalonActual = "Legendario/" + equipacion + "/" + equipacion + "Shorts";
        tierPantalonActual = 4;


        cambiadoPantalon = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(3, bonif, 1);

        Texture pantalon = Resources.Load<Texture>(pantalonActual);
        Pantalon.material.SetTexture("_Diffuse", pantalon);

        CheckForFullLegendarySet(true);

        if (customizingCharacter)
        {
            
            equipacionParaComparar.SetPantalon(pantalonActual, tierPantalonActual, bonifPantalonActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(1);
        }
    }

    /// <summary>
    /// Legendary gloves: tier 4, part index 3, path with the "Shorts" suffix, particles at the
    /// gloves lock.
    /// </summary>
    public void VestirLegendarioGuantes(string equipacion, int bonif)
    {
        particulasEquiparseLegendario.transform.position = candadoGloves.transform.position;
        particulasEquiparseLegendario.Play();
        Debug.Log("Vistiendo guantes: " + equipacion + ", " + bonif);
        bonifGuantesActual = bonif;
        guantesActual = "Legendario/" + equipacion + "/" + equipacion + "Shorts";
        tierGuantesActual = 4;


        cambiadoGuantes = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(3, bonif, 3);
        Texture guantes = Resources.Load<Texture>(guantesActual);
        Guantes.material.SetTexture("_Diffuse", guantes);

        CheckForFullLegendarySet(true);
        
        if (customizingCharacter)
        {
            
            equipacionParaComparar.SetGuantes(guantesActual, tierGuantesActual, bonifGuantesActual, true);

            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(3);
        }
    }

    /// <summary>
    /// Legendary boots and socks: tier 4, part index 2, particles at the shoes lock.
    /// </summary>
    public void VestirLegendarioBotas(string equipacion, int bonif)
    {
        particulasEquiparseLegendario.transform.position = candadoShoes.transform.position;
        particulasEquiparseLegendario.Play();
        Debug.Log("Vistiendo Botas: " + equipacion + ", " + bonif);
        bonifBotasActual = bonif;
        BotasActual = "Legendario/" + equipacion + "/" + equipacion + "Shoes";
        calcetinesActual = "Legendario/" + equipacion + "/" + equipacion + "Socks";
        
        tierBotasActual = 4;



        cambiadoBotas = GameManager.Instance.player.GetUnlockedEquipations().HasEquipacion(3, bonif, 2);
        Texture botas = Resources.Load<Texture>(BotasActual);
        Texture calcetines = Resources.Load<Texture>(calcetinesActual);
        Botas.material.SetTexture("_Diffuse", botas);
        Calcetines.material.SetTexture("_Diffuse", calcetines);

        CheckForFullLegendarySet(true);

        if (customizingCharacter)
        {
            
            equipacionParaComparar.SetBotas(BotasActual, calcetinesActual, tierBotasActual, bonifBotasActual, true);
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(2);
        }
    }

    /// <summary>
    /// These setters change only the stored bonus; nothing is redrawn and no comparison is updated.
    /// </summary>
    public void BonifTierCamiseta(int bt)
    {
        bonifCamisetaActual = bt;
    }

    public void BonifTierPantalon(int bt)
    {
        bonifPantalonActual = bt;
    }

    public void BonifTierGuantes(int bt)
    {
        bonifGuantesActual = bt;
    }

    public void BonifTierBotas(int bt)
    {
        bonifBotasActual = bt;
    }

    /// <summary>
    /// Commits the preview: parts whose flag says unlocked are written to the saved equipment, the
    /// skin is always written, the name texture is redrawn if needed, data is saved, listeners are
    /// notified and the screen is reset to the saved state.
    /// </summary>
    public void Guardar()
    { 
        if (cambiadoCamiseta)
        {
            player.GetCurrentEquipation().SetCamiseta(camisetaActual,tierCamisetaActual, bonifCamisetaActual, true);
        }
            
        if (cambiadoPantalon)
        {
            player.GetCurrentEquipation().SetPantalon(pantalonActual, tierPantalonActual, bonifPantalonActual, true);
        }
            
        if (cambiadoGuantes)
        {
            player.GetCurrentEquipation().SetGuantes(guantesActual, tierGuantesActual, bonifGuantesActual, true);
        }
            
        if (cambiadoBotas)
        {
            player.GetCurrentEquipation().SetBotas(BotasActual, calcetinesActual, tierBotasActual, bonifBotasActual, true);
        }

        player.GetCurrentEquipation().SetSkin(currentSkin);

        if (cambiadoNombre)
        {
            // Clearing the flag after the texture write means the next save skips the rewrite
            // unless the name or number changes again.
            rtt.WriteTexture();
            cambiadoNombre = false;
        }

        GameManager.Instance.SaveData();

        if (OnGuardarEquipacion != null)
        {
            OnGuardarEquipacion();
        }
        
        // Redrawing from saved data drops any previewed parts that were locked and so not written.
        VestirEquipation();

        if (customizingCharacter)
        {
            UpdateBonifText(GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());

            // A fresh copy of the saved equipment starts the next comparison from the new
            // baseline.
            equipacionParaComparar = new Equipation(GameManager.Instance.player.GetCurrentEquipation());
            UpdateCompareText(equipacionParaComparar.GetCurrentBonification() - GameManager.Instance.player.GetCurrentEquipation().GetCurrentBonification());
            DrawCandado(-1);
        }

        if (saveTextAnim != null)
        {
            // Rewind and Sample reset the animation to its first frame so it replays from the
            // start on every save.
            saveTextAnim.Rewind();
            saveTextAnim.Sample();
            saveTextAnim.Play();
        }
    }

    /// <summary>
    /// Only calls CalculateBonus on the saved equipment; nothing here reads a result or updates
    /// text.
    /// </summary>
    public void MostrarBonifTier()
    {
        player.GetCurrentEquipation().CalculateBonus();
    }

    /// <summary>
    /// Previews all four parts from the same bronze set with one bonus, in the order shirt,
    /// trousers, boots, gloves.
    /// </summary>
    public void VestirEquipationEntera(string nombre, int bonif)
    {
        Debug.Log("vistiendo equipacion " + nombre);
        VestirBronceCamiseta(nombre, bonif);
        VestirBroncePantalon(nombre, bonif);
        VestirBronceBotas(nombre, bonif);
        VestirBronceGuantes(nombre, bonif);
    }

    /// <summary>
    /// Steps the skin index and wraps it at both ends: with 3 skins, stepping forward from 2 gives
    /// 3 which becomes 0, and stepping back from 0 gives -1 which becomes 2. Applies it to every
    /// skin renderer and returns the new index.
    /// </summary>
    public int ChangeSkin(bool forward)
    {
        currentSkin += forward ? 1 : -1;

        if (currentSkin >= skins.Length)
        {
            currentSkin = 0;
        }else if(currentSkin < 0)
        {
            currentSkin = skins.Length - 1;
        }

        foreach(SkinnedMeshRenderer skin in Piel)
        {
            skin.material.SetTexture("_Diffuse", skins[currentSkin]);
        }

        return currentSkin;
    }

    /// <summary>
    /// Recibe un índice y asigna la skin en ese índice
    /// </summary>
    /// <param name="index">Índice de la skin</param>
    public void ChangeSkin (int index)
    {
        // The index is not range-checked, so callers must pass a value below skins.Length.
        currentSkin = index;
        foreach (SkinnedMeshRenderer skin in Piel)
        {
            skin.material.SetTexture("_Diffuse", skins[index]);
        }
    }


    /// <summary>
    /// Switches back to the hexagonal ball; its texture is reset only when it was hidden, so
    /// repeated calls skip the reload.
    /// </summary>
    void DrawDefaultBall()
    {
        if (!hexagonalBall.activeInHierarchy)
        {
            hexagonalBall.SetActive(true);
            sphericalBall.SetActive(false);

            hexagonalBall.GetComponent<Renderer>().material.SetTexture("_Diffuse", defaultBallTexture);
        }

        if (customizingCharacter)
        {
            particulasTodoLegendario.SetActive(false);
        }
            
    }

    /// <summary>
    /// -1 hides every lock; 0 to 3 show that part's lock when the previewed part is not unlocked;
    /// any other value does nothing.
    /// </summary>
    void DrawCandado(int parte)
    {
        switch (parte)
        {
            case -1:
                candadoShirt.SetActive(false);
                candadoTrousers.SetActive(false);
                candadoShoes.SetActive(false);
                candadoGloves.SetActive(false);
                break;
            case 0:
                candadoShirt.SetActive(!cambiadoCamiseta);
                break;
            case 1:
                candadoTrousers.SetActive(!cambiadoPantalon);
                break;
            case 2:
                candadoShoes.SetActive(!cambiadoBotas);
                break;
            case 3:
                candadoGloves.SetActive(!cambiadoGuantes);
                break;
        }
    }

    /// <summary>
    /// Shows the spherical ball with the set's ball texture, whose path is the shirt path with
    /// "Tshirt" replaced by "Ball". The local model writes to the shared sphereMat, the cloud model
    /// only to its own renderer's material.
    /// </summary>
    void DrawLegendaryBall()
    {
        hexagonalBall.SetActive(false);
        sphericalBall.SetActive(true);
        if (!isCloudModel)
            sphereMat.SetTexture("_Diffuse", Resources.Load<Texture>(camisetaActual.Substring(0, camisetaActual.Length - 6) + "Ball"));
        else
        {
            sphericalBall.GetComponent<Renderer>().material.SetTexture("_Diffuse", Resources.Load<Texture>(camisetaActual.Substring(0, camisetaActual.Length - 6) + "Ball"));
        }

    }

    /// <summary>
    /// Viste una parte con los parámetros dados
    /// </summary>
    /// <param name="parte">Índice de la parte. 0 -> Camiseta, 1 -> Pantalones, 2 -> Botas, 3 -> Guantes</param>
    /// <param name="tier">Tier de la parte</param>
    /// <param name="name">Nombre de la parte</param>
    /// <param name="bonif">Bonificación a vestir</param>
    public void VestirParte(int parte, int tier, string name, int bonif)
    {

        // Tier here is the 0 to 3 index; a part other than 0, 1 or 2 falls to gloves, and a tier
        // outside 0 to 3 dresses nothing but still reaches the scroll view call.
        switch (tier)
        {
            case 0:
                if (parte == 0)
                {
                    VestirBronceCamiseta(name, bonif);
                }
                else if (parte == 1)
                {
                    VestirBroncePantalon(name, bonif);
                }
                else if (parte == 2)
                {
                    VestirBronceBotas(name, bonif);
                }
                else
                {
                    VestirBronceGuantes(name, bonif);
                }
                break;

            case 1:
                if (parte == 0)
                {
                    VestirPlataCamiseta(name, bonif);
                }
                else if (parte == 1)
                {
                    VestirPlataPantalon(name, bonif);
                }
                else if (parte == 2)
                {
                    VestirPlataBotas(name, bonif);
                }
                else
                {
                    VestirPlataGuantes(name, bonif);
                }
                break;

            case 2:
                if (parte == 0)
                {
                    VestirOroCamiseta(name, bonif);
                }
                else if (parte == 1)
                {
                    VestirOroPantalon(name, bonif);
                }
                else if (parte == 2)
                {
                    VestirOroBotas(name, bonif);
                }
                else
                {
                    VestirOroGuantes(name, bonif);
                }
                break;

            case 3:
                if (parte == 0)
                {
                    VestirLegendarioCamiseta(name, bonif);
                }
                else if (parte == 1)
                {
                    VestirLegendarioPantalon(name, bonif);
                }
                else if (parte == 2)
                {
                    VestirLegendarioBotas(name, bonif);
                }
                else
                {
                    VestirLegendarioGuantes(name, bonif);
                }
                break;

        }

        rellenarScrollView.CallBotonesCreadosOnClick(tier, bonif, parte);
    }

    /// <summary>
    /// Array position is used as part index, so the optimal list must be ordered shirt, trousers,
    /// boots, gloves; any entries past index 2 are dressed as gloves.
    /// </summary>
    public void EquipOptimalEquipation()
    {
        OptimalEquipation[] optimas = GameManager.Instance.player.GetUnlockedEquipations().GetOptimalEquipation();
        for (int parte = 0; parte < optimas.Length; parte++)
        {
            VestirParte(parte, optimas[parte].tier, optimas[parte].name, optimas[parte].bonif);
        }
    }
    
}
