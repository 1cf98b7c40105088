/*
 * Builds and filters the card grid of the goalkeeper's wardrobe. On its first call,
 * OpenCustomization loads the player's unlocked equipment, sizes the botonesCreados slot table and
 * picks a starting tier. rellenarTiers then creates one card per tier, index and part, ticks the
 * pieces currently worn and applies the filters; later calls only reapply the filters. The filter
 * state lives in shared fields (tier shown, part toggles, only-acquired toggle), which ApplyFilter
 * reads to show or hide each card and count the visible ones. While the component is enabled,
 * saving an outfit re-marks the worn cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class RellenarScrollView : MonoBehaviour
{
    /// <summary>
    /// Maps a tier and index to an equipment name, which is used both in card click callbacks and
    /// in card object names; OpenCustomization replaces whatever is assigned here with a new
    /// instance on first open.
    /// </summary>
    public DiccionarioEquipacionStringInt diccionario;
    public EquiparPortero equip;
    public SFX sfxCartas;

    [Space]
    public Transform zonaEquipaciones;

    /// <summary>
    /// One frame per tier button, indexed by tier 0-3; the selected one is drawn white with its
    /// first child enabled, the others half-transparent grey with the first child hidden.
    /// </summary>
    public Image[] marcoBotonesTier;
    /// <summary>
    /// Indexed by part 0-3, drawn white while that part is shown and black while it is hidden.
    /// </summary>
    public Image[] marcoBotonesPartes;
    public Image mostrarAdquiridas;

    [Header("Prefabs Cartas")]
    public GameObject cartaBronce;
    public GameObject cartaPlata;
    public GameObject cartaOro;
    public GameObject cartaLegendario;


    [Header("Iconos bronce")]
    public Sprite[] iconosCamisetasBronce;
    public Sprite[] iconosPantalonesBronce;
    public Sprite[] iconosBotasBronce;
    public Sprite[] iconosGuantesBronce;

    [Header("Iconos plata")]
    public Sprite[] iconosCamisetasPlata;
    public Sprite[] iconosPantalonesPlata;
    public Sprite[] iconosBotasPlata;
    public Sprite[] iconosGuantesPlata;

    [Header("Iconos oro")]
    public Sprite[] iconosCamisetasOro;
    public Sprite[] iconosPantalonesOro;
    public Sprite[] iconosBotasOro;
    public Sprite[] iconosGuantesOro;

    [Header("Iconos legendario")]
    public Sprite[] iconosCamisetasLegendario;
    public Sprite[] iconosPantalonesLegendario;
    public Sprite[] iconosBotasLegendario;
    public Sprite[] iconosGuantesLegendario;

    [Space]
    [Header("Luces seleccionados")]
    public GameObject luzCamiseta;
    public GameObject luzPantalones;
    public GameObject luzBotas;
    public GameObject luzGuantes;

    public Dropdown equiposDropdown;

    /// <summary>
    /// Set once rellenarTiers has created every card, so later opens only reapply filters instead
    /// of creating cards again.
    /// </summary>
    private bool _uiFilled;
    private UnlockedEquipation equipations; //todas las equipaciones desbloqueadas

    private Equipation actualEquipation; //la equipación actual
    private Equipation compEquipation; //la equipación totalmente completa

    private BotonesCreados[][] botonesCreados; //array ordenado de botones creados, 
    //por eso se inicializa el contador con el tamaño *4, porque hay 4 botones
    //por cada equipación
    private bool[] partesAMostrar;
    /// <summary>
    /// Tier whose cards are visible, 0 bronze to 3 legendary; cards of every other tier are hidden
    /// by the filters.
    /// </summary>
    private int tierAMostrar;
    private bool mostrarSoloAdquiridas;
    public GameObject scrollCartas;
    public GameObject scrollPieles;

    /// <summary>
    /// Static, so it is shared by all instances; holds how many cards the last filter pass left
    /// visible.
    /// </summary>
    public static int cardsShowing;
    public static Action<int> onFilterApplied;

    public InputField nombreText;
    public InputField dorsalText;

    /// <summary>
    /// The four slots (tier, index, part) of the pieces currently worn, one per part, kept so their
    /// ticks can be cleared before new ones are set.
    /// </summary>
    private List<NewEquipation> ticks;

    /// <summary>
    /// Timestamp used to debounce OpenSkinChangeScroll; setting it in Start also ignores toggles
    /// during the first half-second.
    /// </summary>
    private float lastTimeScrollChanged;

    void Start()
    {
        this.lastTimeScrollChanged = Time.realtimeSinceStartup;
        // If in creation customization, open the portero customization
        bool inCreation = SceneManager.GetActiveScene().name == "CreacionPersonaje";
        // In the "CreacionPersonaje" scene the wardrobe is filled immediately; otherwise it waits
        // for OpenCustomization to be called.
        if (inCreation)
            this.OpenCustomization();
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so ticks are refreshed on save only while this
        // component is enabled.
        EquiparPortero.OnGuardarEquipacion += ActualizarTicks;
    }
    void OnDisable()
    {
        EquiparPortero.OnGuardarEquipacion -= ActualizarTicks;
    }

    /// <summary>
    /// Shows all four parts and picks the starting tier from the player's current world: up to 4
    /// gives bronze, 5 to 8 silver, anything higher gold, so legendary is never the initial tier.
    /// For example, world 6 gives tier 1, whose frame becomes white while the others turn grey.
    /// </summary>
    public void InicializarPartesTiersAMostrar()
    {
        partesAMostrar = new bool[4];

        for (int i = 0; i < partesAMostrar.Length; i++)
        {
            partesAMostrar[i] = true;
        }

        if (GameManager.Instance.player.GetCurrentWorld() <= 4)
        {
            tierAMostrar = 0;
        }
        else if (GameManager.Instance.player.GetCurrentWorld() <= 8)
        {
            tierAMostrar = 1;
        }
        else
        {
            tierAMostrar = 2;
        }

        for (int i = 0; i < marcoBotonesTier.Length; i++)
        {
            if (i == tierAMostrar)
            {
                marcoBotonesTier[i].color = Color.white;
                marcoBotonesTier[i].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                marcoBotonesTier[i].color = new Color(.5f, .5f, .5f, .5f);
                marcoBotonesTier[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds one row per tier, sized as the tier's equipment count times four, where the slot at
    /// indice*4+parte holds BotonesCreados(tier, indice, parte). For example, tier 2, index 3,
    /// gloves sits at row 2, slot 15. This table must exist before any card is created, filtered or
    /// ticked.
    /// </summary>
    public void InicializarBotonesCreados()
    {
        botonesCreados = new BotonesCreados[4][];
        for (ushort i = 0; i < 4; i++)
        {
            botonesCreados[i] = new BotonesCreados[UnlockedEquipation.GetSizeEquipaciones(i) * 4];
            for (ushort k = 0; k < botonesCreados[i].Length; k += 4)
            {
                for (ushort j = 0; j < 4; j++)
                {
                    botonesCreados[i][k + j] = new BotonesCreados(i, (ushort)(k / 4), j);
                }
            }
        }
    }

    public bool EstaCreadoBoton(int tier, int indice, int parte)
    {
        return botonesCreados[tier][indice * 4 + parte].EstaBotonCreado();
    }

    /// <summary>
    /// Sorts each tier's row in place with the BotonesCreados ordering; every other method here
    /// reaches entries by position indice*4+parte.
    /// </summary>
    public void SortBotonesCreados()
    {
        for (int i = 0; i < botonesCreados.Length; i++)
        {
            Array.Sort(botonesCreados[i]);
        }
    }

    /// <summary>
    /// Stores the card object in its slot so that filters, ticks and forwarded clicks can reach it
    /// later.
    /// </summary>
    public void AsignarBoton(int tier, int indice, int parte, GameObject button)
    {
        botonesCreados[tier][indice * 4 + parte].AsignarBoton(button);
    }


    /// <summary>
    /// Instantiates the prefab for the tier (any tier other than 0, 1 or 2 uses the legendary
    /// prefab) and registers it. It greys the icon when the player lacks the piece, fills in the
    /// bonuses, and picks the icon and dressing callback by part and tier. It returns whether the
    /// piece is unlocked. A part outside 0-3 returns false after the card has already been
    /// instantiated and registered.
    /// </summary>
    public bool CrearBoton(int tier, int indice, int parte, Transform padre)
    {
        //recibe todos los parámetros del init y del rellenar
        bool activar = equipations.HasEquipacion(tier, indice, parte);
        GameObject g;

        if (tier == 0)
        {
            g = Instantiate(cartaBronce, padre);
        }
        else if (tier == 1)
        {
            g = Instantiate(cartaPlata, padre);
        }
        else if (tier == 2)
        {
            g = Instantiate(cartaOro, padre);
        }
        else
        {
            g = Instantiate(cartaLegendario, padre);
        }

        AsignarBoton(tier, indice, parte, g);

        CartaEquipacion s = g.GetComponent<CartaEquipacion>();

        if (!activar)
        {
            s.SetIconoColor(new Color(.5f, .5f, .5f, .5f));
        }
        else
        {
            s.SetIconoColor(Color.white);
        }

        // BonificacionesTier takes tiers counted from 1, so bronze (tier 0) asks for tier 1.
        BonificacionesDeTier b = BonificacionesTier.GetTierBonifs(tier + 1, indice, parte);

        s.SetBonusParada(b.GetPuntosParada());
        s.SetBonusMonedas(b.GetBonusOro());

        // The icon arrays are indexed by equipment index, so each one needs at least as many
        // sprites as that tier has equipment, or this throws.
        switch (parte)
        {
            case 0: // Camiseta
                switch (tier)
                {
                    case 0:
                        s.SetIconoParte(iconosCamisetasBronce[indice]);
                        // The lambda captures tier and indice, so each card dresses only its own
                        // piece; the name is looked up again each time the card is clicked.
                        s.SetButtonCallback(() => equip.VestirBronceCamiseta(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 1:
                        s.SetIconoParte(iconosCamisetasPlata[indice]);
                        s.SetButtonCallback(() => equip.VestirPlataCamiseta(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 2:
                        s.SetIconoParte(iconosCamisetasOro[indice]);
                        s.SetButtonCallback(() => equip.VestirOroCamiseta(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 3:
                        s.SetIconoParte(iconosCamisetasLegendario[indice]);
                        s.SetButtonCallback(() => equip.VestirLegendarioCamiseta(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                }
                // Card recognition
                g.name = diccionario.GetNameOfEquipation(tier, indice) + "Tshirt";


                break;
            case 1: // Pantalon
                switch (tier)
                {
                    case 0:
                        s.SetIconoParte(iconosPantalonesBronce[indice]);
                        s.SetButtonCallback(() => equip.VestirBroncePantalon(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 1:
                        s.SetIconoParte(iconosPantalonesPlata[indice]);
                        s.SetButtonCallback(() => equip.VestirPlataPantalon(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 2:
                        s.SetIconoParte(iconosPantalonesOro[indice]);
                        s.SetButtonCallback(() => equip.VestirOroPantalon(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 3:
                        s.SetIconoParte(iconosPantalonesLegendario[indice]);
                        s.SetButtonCallback(() => equip.VestirLegendarioPantalon(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                }
                // Card recognition
                g.name = diccionario.GetNameOfEquipation(tier, indice) + "Shorts";

                break;
            case 2: // Botas
                switch (tier)
                {
                    case 0:
                        s.SetIconoParte(iconosBotasBronce[indice]);
                        s.SetButtonCallback(() => equip.VestirBronceBotas(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 1:
                        s.SetIconoParte(iconosBotasPlata[indice]);
                        s.SetButtonCallback(() => equip.VestirPlataBotas(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 2:
                        s.SetIconoParte(iconosBotasOro[indice]);
                        s.SetButtonCallback(() => equip.VestirOroBotas(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 3:
                        s.SetIconoParte(iconosBotasLegendario[indice]);
                        s.SetButtonCallback(() => equip.VestirLegendarioBotas(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                }
                // Card recognition
                g.name = diccionario.GetNameOfEquipation(tier, indice) + "Shoes";

                break;
            case 3: // Guantes
                switch (tier)
                {
                    case 0:
                        s.SetIconoParte(iconosGuantesBronce[indice]);
                        s.SetButtonCallback(() => equip.VestirBronceGuantes(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 1:
                        s.SetIconoParte(iconosGuantesPlata[indice]);
                        s.SetButtonCallback(() => equip.VestirPlataGuantes(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 2:
                        s.SetIconoParte(iconosGuantesOro[indice]);
                        s.SetButtonCallback(() => equip.VestirOroGuantes(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                    case 3:
                        s.SetIconoParte(iconosGuantesLegendario[indice]);
                        s.SetButtonCallback(() => equip.VestirLegendarioGuantes(diccionario.GetNameOfEquipation(tier, indice), indice), this, parte);
                        break;
                }
                // Card recognition
                g.name = diccionario.GetNameOfEquipation(tier, indice) + "Gloves";

                break;
            // An unknown part skips the icon, callback and name, but leaves the created card in
            // place.
            default:
                return false;
        }

        return activar;
    }

    //realiza la operación de la creación de botones
    public void CrearBotonesEquipacion(int indice, int tier, Transform padre)
    {
        for (int i = 0; i < 4; i++)
        {
            if (partesAMostrar[i])
            {
                if (!EstaCreadoBoton(tier, indice, i))
                {
                    CrearBoton(tier, indice, i, padre);
                }
            }
        }
    }

    //rellena la zona de bronce
    public void rellenarBronce()
    {
        // The loop count comes from the player's UnlockedEquipation, while the slot rows were
        // sized with UnlockedEquipation.GetSizeEquipaciones; a larger count here would index past
        // the row.
        for (int i = 0; i < equipations.GetLengthBronce(); i++)
        {
            CrearBotonesEquipacion(i, 0, zonaEquipaciones);
        }
        
    }

    //rellena la zona de plata
    public void rellenarPlata()
    {
        for (int i = 0; i < equipations.GetLengthPlata(); i++)
        {
            CrearBotonesEquipacion(i, 1, zonaEquipaciones);
        }
        
    }

    //rellena la zona de oro
    public void rellenarOro()
    {
        for (int i = 0; i < equipations.GetLengthOro(); i++)
        {
            CrearBotonesEquipacion(i, 2, zonaEquipaciones);
        }
        
    }

    //rellena la zona de legendario
    public void rellenarLegendario()
    {
        for (int i = 0; i < equipations.GetLengthLegendario(); i++)
        {
            CrearBotonesEquipacion(i, 3, zonaEquipaciones);
        }
    }

    //controla que se rellenen todos los tiers de la escena
    public void rellenarTiers()
    {
        // All cards must exist before InicializarTicks and ApplyFilters, because both reach cards
        // through botonesCreados.
        rellenarBronce();
        rellenarPlata();
        rellenarOro();
        rellenarLegendario();
        InicializarTicks();
        ApplyFilters();
        // In build index 1 the dropdown has an extra first entry, so stored team 2 shows as
        // dropdown value 3; ChangeEquipo undoes this shift.
        equiposDropdown.value = (int)GameManager.Instance.player.GetEquipacionEquipo() + (SceneManager.GetActiveScene().buildIndex == 1 ? 1 : 0);
        _uiFilled = true;
    }

    /// <summary>
    /// Same visibility rules as ApplyFilter, but it walks tiers upward, always passes true as the
    /// second ActivarBoton argument, and leaves the scroll panels as they are.
    /// </summary>
    public void ApplyFilterFullPartes()
    {
        cardsShowing = 0;

        UnlockedEquipation unlocked = GameManager.Instance.player.GetUnlockedEquipations();

        for (int i = 0; i < 4; i++)//recorre el array de botonesCreados y va usando los botones
        {
            for (int j = 0; j < UnlockedEquipation.GetSizeEquipaciones(i); j++)
            {
                for (int k = 3; k >= 0; k--)
                {
                    if (i != tierAMostrar)
                    {
                        botonesCreados[i][j * 4 + k].ActivarBoton(false, true);
                    }
                    else
                    {
                        if (mostrarSoloAdquiridas)
                        {
                            if (partesAMostrar[k] && unlocked.HasEquipacion(i, j, k))
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(true, true);
                                cardsShowing++;
                            }
                            else
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(false, true);
                            }
                        }
                        else
                        {
                            if (partesAMostrar[k])
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(true, true);
                                cardsShowing++;
                            }
                            else
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(false, true);
                            }
                        }

                    }

                }
            }
        }

        if (onFilterApplied != null)
            onFilterApplied(cardsShowing);
    }

    /// <summary>
    /// Walks from legendary to bronze, from the last index to the first, and from part 3 to part 0,
    /// and hides every card outside tierAMostrar. In the shown tier, with only-acquired on, a card
    /// shows only if its part is enabled and unlocked. Otherwise, any enabled part shows, and the
    /// second argument is the unlock state unless all four parts are enabled. For example, 5 silver
    /// sets with every part on and only-acquired off gives cardsShowing 20.
    /// </summary>
    public void ApplyFilter()
    {
        cardsShowing = 0;

        UnlockedEquipation unlocked = GameManager.Instance.player.GetUnlockedEquipations();

        for (int i = 3; i >= 0; i--)// de legendario a bronce
        {
            for (int j = UnlockedEquipation.GetSizeEquipaciones(i) - 1; j >= 0; j--) //recorre la lista
            {
                for (int k = 3; k >= 0; k--)// recorre las partes de un uniforme
                {
                    if (i != tierAMostrar)
                    {
                        botonesCreados[i][j * 4 + k].ActivarBoton(false, false);
                    }
                    else
                    {
                        if (mostrarSoloAdquiridas)
                        {
                            if (partesAMostrar[k] && unlocked.HasEquipacion(i, j, k))
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(true, true);
                                cardsShowing++;
                            }
                            else
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(false, false);
                            }
                        }
                        else
                        {
                            if (partesAMostrar[k])
                            {
                                // With all four parts enabled, every card is passed true
                                // regardless of ownership; with some parts off, the card gets its
                                // unlock state.
                                if (!PartesIsFullTrue())
                                    botonesCreados[i][j * 4 + k].ActivarBoton(true, unlocked.HasEquipacion(i, j, k));
                                else
                                    botonesCreados[i][j * 4 + k].ActivarBoton(true, true);
                                cardsShowing++;
                            }
                            else
                            {
                                botonesCreados[i][j * 4 + k].ActivarBoton(false, false);
                            }
                        }
                    }
                }
            }
        }
        if (onFilterApplied != null)
            onFilterApplied(cardsShowing);

        // Applying a filter always brings the card scroll back in front of the skin scroll.
        scrollCartas.SetActive(true);
        scrollPieles.SetActive(false);
    }

    //se encarga de aplicar los filtros y se llama cuando un filtro de la UI cambia
    private void ApplyFilters()
    {
        ApplyFilter();
    }

    /// <summary>
    /// Reloads the unlocked list on every call. The first call runs the setup in order: the slot
    /// table, then filters with all parts on (so every card gets created), then the dictionary and
    /// current outfit, then the fill. Only-acquired starts on.
    /// </summary>
    public void OpenCustomization()
    {
        equipations = GameManager.Instance.player.GetUnlockedEquipations();
        if (!_uiFilled)
        {
            UpdateNombreDorsal();
            InicializarBotonesCreados();
            InicializarPartesTiersAMostrar();
            mostrarSoloAdquiridas = true;
            diccionario = new DiccionarioEquipacionStringInt();
            actualEquipation = GameManager.Instance.player.GetCurrentEquipation();

            rellenarTiers();
            equiposDropdown.value = (int)GameManager.Instance.player.GetEquipacionEquipo() + (SceneManager.GetActiveScene().buildIndex == 1 ? 1 : 0);
        }
        else
        {
            // Later opens keep the existing cards and current filter choices and only recompute
            // visibility.
            ApplyFilters();
        }
    }

    public void ChangeSkin(bool forward)
    {
        // Asks equip for the next or previous skin and stores the returned value on the player's
        // current Equipation.
        GameManager.Instance.player.GetCurrentEquipation().SetSkin(equip.ChangeSkin(forward));
    }

    /// <summary>
    /// Este metodo determina si la interfaz de vestuario ha sido inicializada alguna vez o no, 
    /// para asi evitar problemas cuando se abre y se cierra el panel del vestuario.
    /// </summary>
    public bool GetUIFilled()
    {
        return _uiFilled;
    }
    /// <summary>
    /// This method is meant to be activated by a UI onclick, considering
    /// that the existing tier buttons are 0-3
    /// </summary>
    /// <param name="n"> four possible values: 0 - bronce, 1 - plata, 2 - oro, 3 - legendario</param>
    public void MostrarTier(int n)
    {
        // The press animation plays on every click, but frames and filters are only recomputed
        // when the tier actually changes.
        marcoBotonesTier[n].GetComponent<Animation>().Play();
        if (tierAMostrar != n)
        {
            tierAMostrar = n;
            for (int i = 0; i < marcoBotonesTier.Length; i++)
            {
                if (i == n)
                {
                    marcoBotonesTier[i].color = Color.white;
                    marcoBotonesTier[i].transform.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    marcoBotonesTier[i].color = new Color(.5f, .5f, .5f, .5f);
                    marcoBotonesTier[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            ApplyFilters();
        }
    }

    /// <summary>
    /// This method is meant to be activated by a UI onclick, considering
    /// that the existing part buttons are 0-3
    /// </summary>
    /// <param name="n"> four possible values: 0 - camiseta, 1 - pantalones, 2 - botas, 3 - guantes</param>
    public void MostrarParte(int n)
    {
        // Turning a part off is refused unless at least two parts are on, so one always stays
        // visible; turning a part on is always allowed.
        if (partesAMostrar[n])
            if (!CanDisableParte())
                return;
        partesAMostrar[n] = !partesAMostrar[n];
        if (partesAMostrar[n])
        {
            marcoBotonesPartes[n].color = Color.white;
        }
        else
        {
            marcoBotonesPartes[n].color = Color.black;
        }
        ApplyFilters();
    }

    /// <summary>
    /// Counts enabled parts and stops at two; for example, [true, false, false, false] gives count
    /// 1 and returns false.
    /// </summary>
    public bool CanDisableParte()
    {
        int count = 0;
        for (int i = 0; i < partesAMostrar.Length && count < 2; i++)
        {
            if (partesAMostrar[i])
                count++;
        }
        if (count >= 2)
            return true;
        return false;
    }

    /// <summary>
    /// True only when all four parts are enabled; ApplyFilter uses this to decide what it passes to
    /// ActivarBoton.
    /// </summary>
    bool PartesIsFullTrue()
    {
        for (int i = 0; i < partesAMostrar.Length; i++)
        {
            if (!partesAMostrar[i])
                return false;
        }
        return true;
    }

    public void ToggleMostrarSoloAdquiridas()
    {
        // Only-acquired on draws its button white, off draws it black, then visibility is
        // recomputed.
        mostrarSoloAdquiridas = !mostrarSoloAdquiridas;
        if (mostrarSoloAdquiridas)
        {
            mostrarAdquiridas.color = Color.white;
        }
        else
        {
            mostrarAdquiridas.color = Color.black;
        }
        ApplyFilters();
    }

    public void UpdateNombreDorsal()
    {
        // Copies the player's stored name and number into the input fields.
        nombreText.text = GameManager.Instance.player.GetName();
        dorsalText.text = GameManager.Instance.player.GetNumber().ToString();
    }

    public void ChangeEquipo(int v)
    {
        // In build index 1 the dropdown has an extra first entry, so the value is shifted down by
        // one to match the team list (the reads of the stored team shift it back up).
        if (SceneManager.GetActiveScene().buildIndex == 1)
            v--;
        GameManager.Instance.player.SetEquipacionEquipo((ProtectedInt)v);
    }

    public void CambiarNombre(string n)
    {
        // The name and number edits are forwarded to equip unchanged.
        equip.CambiarNombre(n);
    }

    public void CambiarDorsal(string d)
    {
        equip.CambiarDorsal(d);
    }

    public void OpenSkinChangeScroll()
    {
        // Toggles between the card scroll and the skin scroll, ignoring calls within 0.5 s of the
        // last toggle; real time is used, so timeScale has no effect. A call at 10.3 s after a
        // toggle at 10.0 s does nothing.
        if (Time.realtimeSinceStartup - this.lastTimeScrollChanged > 0.5f)
        {
            // Invert between open / close state
            if (this.scrollCartas.activeInHierarchy)
            {
                this.scrollCartas.SetActive(false);
                this.scrollPieles.SetActive(true);
            }
            else
            {
                this.scrollCartas.SetActive(true);
                this.scrollPieles.SetActive(false);
            }
            this.lastTimeScrollChanged = Time.realtimeSinceStartup;
        }
    }

    public void ChangeSkin(int index)
    {
        // The skin is applied first, then the panel toggles back, unless the debounce swallows the
        // toggle.
        equip.ChangeSkin(index);
        OpenSkinChangeScroll();
    }

    public void CallBotonesCreadosOnClick(int tier, int indice, int parte)
    {
        Debug.Log(tier + ", " + indice + ", " + parte);
        // Forwards a click to the card stored at indice*4+parte after logging the three
        // coordinates.
        botonesCreados[tier][indice * 4 + parte].CallOnClick();
    }

    //metodos get
    public Sprite GetIconoBronce(int parte, int indice)
    {
        // A part outside 0-3 returns null; an index past the sprite array throws.
        switch (parte)
        {
            case 0: return iconosCamisetasBronce[indice];
            case 1: return iconosPantalonesBronce[indice];
            case 2: return iconosBotasBronce[indice];
            case 3: return iconosGuantesBronce[indice];
            default: return null;
        }
    }
    public Sprite GetIconoPlata(int parte, int indice)
    {
        switch (parte)
        {
            case 0: return iconosCamisetasPlata[indice];
            case 1: return iconosPantalonesPlata[indice];
            case 2: return iconosBotasPlata[indice];
            case 3: return iconosGuantesPlata[indice];
            default: return null;
        }

    }
    public Sprite GetIconoOro(int parte, int indice)
    {
        switch (parte)
        {
            case 0: return iconosCamisetasOro[indice];
            case 1: return iconosPantalonesOro[indice];
            case 2: return iconosBotasOro[indice];
            case 3: return iconosGuantesOro[indice];
            default: return null;
        }

    }

    public Sprite GetIconoLegendario(int parte, int indice)
    {
        switch (parte)
        {
            case 0: return iconosCamisetasLegendario[indice];
            case 1: return iconosPantalonesLegendario[indice];
            case 2: return iconosBotasLegendario[indice];
            case 3: return iconosGuantesLegendario[indice];
            default: return null;
        }

    }

    /// <summary>
    /// Clears the ticks at the previously worn slots, rebuilds the four slots from the current
    /// Equipation and ticks them. This relies on InicializarTicks having already created the list.
    /// </summary>
    public void ActualizarTicks()
    {
        for (int i = 0; i < ticks.Count; i++)
        {
            botonesCreados[ticks[i].tier][ticks[i].indice * 4 + ticks[i].parte].SetTickActive(false);
        }

        Equipation e = GameManager.Instance.player.GetCurrentEquipation();
        this.ticks.Clear();
        // Equipation tiers count from 1 and its bonus value serves as the card index, so a shirt
        // of tier 3 with bonus 2 maps to slot botonesCreados[2][8].
        this.ticks.Add(new NewEquipation((ushort)(e.GetTierCamiseta() - 1), (ushort)e.GetBonusCamiseta(), 0));
        this.ticks.Add(new NewEquipation((ushort)(e.GetTierPantalones() - 1), (ushort)e.GetBonusPantalon(), 1));
        this.ticks.Add(new NewEquipation((ushort)(e.GetTierBotas() - 1), (ushort)e.GetBonusBotas(), 2));
        this.ticks.Add(new NewEquipation((ushort)(e.GetTierGuantes() - 1), (ushort)e.GetBonusGuantes(), 3));

        for (int i = 0; i < ticks.Count; i++)
        {
            botonesCreados[ticks[i].tier][ticks[i].indice * 4 + ticks[i].parte].SetTickActive(true);
        }
    }

    /// <summary>
    /// Records and ticks the worn pieces right after the cards are created, so the list exists for
    /// later ActualizarTicks calls.
    /// </summary>
    public void InicializarTicks()
    {
        Equipation e = GameManager.Instance.player.GetCurrentEquipation();
        ticks = new List<NewEquipation>(4);
        ticks.Add(new NewEquipation((ushort)(e.GetTierCamiseta() - 1), (ushort)e.GetBonusCamiseta(), 0));
        ticks.Add(new NewEquipation((ushort)(e.GetTierPantalones() - 1), (ushort)e.GetBonusPantalon(), 1));
        ticks.Add(new NewEquipation((ushort)(e.GetTierBotas() - 1), (ushort)e.GetBonusBotas(), 2));
        ticks.Add(new NewEquipation((ushort)(e.GetTierGuantes() - 1), (ushort)e.GetBonusGuantes(), 3));

        for (int i = 0; i < ticks.Count; i++)
        {
            botonesCreados[ticks[i].tier][ticks[i].indice * 4 + ticks[i].parte].SetTickActive(true);
        }
    }

    /// <summary>
    /// Keeps one lit highlight per part: it switches off the one stored for that part, remembers
    /// the new one and lights it. An unknown part still lights the new object without switching any
    /// off.
    /// </summary>
    internal void ActivarLuz(GameObject newLuz, int parte)
    {
        // Desactivamos la luz anterior que esté activa
        switch (parte)
        {
            case 0: // Camiseta
                if (this.luzCamiseta != null)
                    this.luzCamiseta.SetActive(false);
                this.luzCamiseta = newLuz;
                break;
            case 1: // Pantalones
                if (this.luzPantalones != null)
                    this.luzPantalones.SetActive(false);
                this.luzPantalones = newLuz;
                break;
            case 2: // Botas
                if (this.luzBotas != null)
                    this.luzBotas.SetActive(false);
                this.luzBotas = newLuz;
                break;
            case 3: // Guantes
                if (this.luzGuantes != null)
                    this.luzGuantes.SetActive(false);
                this.luzGuantes = newLuz;
                break;
            default:
                break;
        }
        // Activamos la nueva luz
        newLuz.SetActive(true);
    }

    public void PlayClickSound()
    {
        // Every card click sound uses entry 0 of sfxCartas.
        sfxCartas.PlaySFX(0);
    }
}
