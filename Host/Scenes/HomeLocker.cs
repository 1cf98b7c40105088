// The locker room (vestuario) of scene Home, and the keeper model and wardrobe that
// CreacionPersonaje shares with it.
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Builds the Home locker room from two parts, the keeper model and the wardrobe, and both parts
/// are public so they can be built apart from Build. Build makes a hidden canvas. It then calls
/// Keeper for an inactive model with no parent and calls Wardrobe under the canvas. Last it links
/// the two both ways: Wardrobe sets the wardrobe's equip to the keeper, and Build sets the keeper's
/// rellenarScrollView to the wardrobe. The grid resizer must come after Wardrobe, because it reads
/// components that Wardrobe added. Teams sets the length of the team dropdown here and the size of
/// the per-team arrays in HomeScene.
/// </summary>
public static class HomeLocker
{
    /// <summary>The teams of the team dropdown, and so the kit textures and badges of the scenes that draw them.</summary>
    public const int Teams = 8;

    /// <summary>Builds the locker room under the Home canvas and sets its fields on CanvasGeneralController.</summary>
    public static void Build(CanvasGeneralController cgc, Transform canvas)
    {
        // Shown by ShowVestuario, hidden by CloseVestuario, as the model is.
        cgc.vestuarioCanvas = Make<Canvas>("VestuarioCanvas", canvas, false);
        Panels.Add(cgc.vestuarioCanvas.gameObject);
        cgc.vestuarioAnimator = cgc.vestuarioCanvas.gameObject.AddComponent<Animator>();
        Transform v = cgc.vestuarioCanvas.transform;

        // The model gets no parent and starts inactive, so it sits outside the canvas as a root
        // object; the controller reaches it only through modeloPlayer.
        EquiparPortero keeper = Keeper("ModeloPlayer", null, false);
        cgc.modeloPlayer = keeper.gameObject;
        // Zero leading entries make the dropdown index equal the team index, so index 3 is "Team
        // 3". Wardrobe has already set rsv.equip to this keeper.
        RellenarScrollView rsv = Wardrobe(v, keeper, 0);
        // Completes the link that Wardrobe began, so keeper and wardrobe can each reach the other.
        keeper.rellenarScrollView = rsv;
        // Ten backgrounds, named BackgroundLegendario0 to BackgroundLegendario9.
        keeper.backgroundLegendarios = Sprites("BackgroundLegendario", 10);
        keeper.canvasReference = Go("ReferenciaModelo", v).transform;
        keeper.canvasReference.position = new Vector3(0, 0, 10);
        // Four lock panels, one for each kit part, plus the all-legendary particle panel, all
        // under the locker canvas.
        keeper.candadoShirt = Panel("CandadoCamiseta", v);
        keeper.candadoTrousers = Panel("CandadoPantalon", v);
        keeper.candadoShoes = Panel("CandadoBotas", v);
        keeper.candadoGloves = Panel("CandadoGuantes", v);
        keeper.particulasTodoLegendario = Panel("ParticulasTodoLegendario", v);

        // The card grid and what follows its size and scroll.
        VestuarioResizer resizer = Make<VestuarioResizer>("VestuarioResizer", rsv.scrollCartas.transform);
        // Two new child rects under the card scroll serve as the resizer's scroll area and
        // viewport.
        resizer.scrollCartas = Make<RectTransform>("ScrollCartasRect", rsv.scrollCartas.transform);
        resizer.viewport = Make<RectTransform>("Viewport", rsv.scrollCartas.transform);
        // content and gridLayout reuse ZonaEquipaciones, whose GridLayoutGroup was added in
        // Wardrobe; without that component GetComponent finds nothing and the cellSize line below
        // has no grid to set.
        resizer.content = rsv.zonaEquipaciones.GetComponent<RectTransform>();
        resizer.gridLayout = rsv.zonaEquipaciones.GetComponent<GridLayoutGroup>();
        // Every card cell is 200 by 200.
        resizer.gridLayout.cellSize = new Vector2(200, 200);
        resizer.avisoNoEquipacion = Panel("AvisoNoEquipacion", rsv.scrollCartas.transform);
        // The separators object is kept in no field; SeparadoresEquipaciones is added as a
        // component under the card scroll.
        Make<RectTransform>("Separadores", rsv.scrollCartas.transform).gameObject.AddComponent<SeparadoresEquipaciones>();

        RotateTouching rotate = Make<RotateTouching>("RotateTouching", v);
        // Touch rotation turns the whole keeper, and the kit renderers and balls turn with it
        // because they are its children.
        rotate.thingToRotate = keeper.transform;
    }

    /// <summary>The keeper model: kit, skin and ball renderers with materials, bones, props and the name texture.</summary>
    public static EquiparPortero Keeper(string name, Transform parent, bool active)
    {
        EquiparPortero keeper = Make<EquiparPortero>(name, parent, active);
        Transform t = keeper.transform;
        // Each kit part is a child renderer with its own material named after the part, so the
        // parts never share a material.
        keeper.Camiseta = Skinned("Camiseta", t);
        keeper.Pantalon = Skinned("Pantalon", t);
        keeper.Calcetines = Skinned("Calcetines", t);
        keeper.Botas = Skinned("Botas", t);
        keeper.Guantes = Skinned("Guantes", t);
        // Skin is a one-element array, unlike the kit parts, which are single renderers.
        keeper.Piel = new[] { Skinned("Piel", t) };
        keeper.materialProps = Mat("Props");
        // Four skin textures, named Skin0 to Skin3.
        keeper.skins = new Texture[4];
        for (int i = 0; i < keeper.skins.Length; i++)
            keeper.skins[i] = Asset<Texture>("Skin" + i);
        // Ten legendary prop prefabs and four extra prop prefabs, built through Engine.Prefab
        // rather than as children of the model.
        keeper.LegendaryProps = Props("LegendaryProp", 10);
        keeper.TRexAdditionalProps = Props("TRexProp", 4);
        keeper.hexagonalBall = Skinned("BalonHexagonal", t).gameObject;
        keeper.sphericalBall = Skinned("BalonEsferico", t).gameObject;
        // Of the two balls, only the spherical one is switched off here.
        keeper.sphericalBall.SetActive(false);
        keeper.sphereMat = Mat("Esfera");
        // Six materials, PorteroNormal0 to PorteroNormal5, separate from the ones the renderers
        // hold.
        keeper.materialesPorteroNormal = new Material[6];
        for (int i = 0; i < 6; i++)
            keeper.materialesPorteroNormal[i] = Mat("PorteroNormal" + i);
        // Scene-wide lookups would hand these Text/Image/Animation fields some other object, so each gets its own.
        keeper.nombreText = Make<Text>("NombreCamiseta", t);
        keeper.numeroText = Make<Text>("NumeroCamiseta", t);
        keeper.bonifParada = Make<Text>("BonifParada", t);
        keeper.bonifOro = Make<Text>("BonifOro", t);
        keeper.compareParada = Make<Text>("CompareParada", t);
        keeper.compareOro = Make<Text>("CompareOro", t);
        keeper.compareParadaFlecha = Make<Image>("CompareParadaFlecha", t);
        keeper.compareOroFlecha = Make<Image>("CompareOroFlecha", t);
        keeper.backgroundVestuario = Make<Image>("BackgroundVestuario", t);
        keeper.saveTextAnim = Make<Animation>("GuardadoText", t);
        keeper.particulasEquiparseLegendario = Make<ParticleSystem>("ParticulasEquiparseLegendario", t);
        keeper.rtt = Make<RenderToTexture>("NombreDorsalRT", t);
        // The name texture's fontMaterial is a renderer of its own, placed under NombreDorsalRT.
        keeper.rtt.fontMaterial = Skinned("NombreDorsal", keeper.rtt.transform);
        // The target is 256 by 64 pixels with a 24-bit depth buffer.
        keeper.rtt.rt = new RenderTexture(256, 64, 24);
        return keeper;
    }

    /// <summary>
    /// The wardrobe: card grid (prefabs, icons), tier and part filters, skin list, name and number
    /// fields and the team dropdown (<paramref name="extraTeamEntries"/> leading entries before the teams).
    /// </summary>
    public static RellenarScrollView Wardrobe(Transform parent, EquiparPortero keeper, int extraTeamEntries)
    {
        RellenarScrollView rsv = Make<RellenarScrollView>("RellenarScrollView", parent);
        Transform r = rsv.transform;
        rsv.equip = keeper;
        rsv.sfxCartas = Make<SFX>("SFXCartas", r);
        rsv.sfxCartas.sfxList = new[] { Asset<AudioClip>("Carta") };
        rsv.scrollCartas = Panel("ScrollCartas", r, true);
        rsv.scrollPieles = Panel("ScrollPieles", r);
        rsv.zonaEquipaciones = Make<RectTransform>("ZonaEquipaciones", rsv.scrollCartas.transform);
        // This is the grid that HomeLocker.Build later reads back through GetComponent.
        rsv.zonaEquipaciones.gameObject.AddComponent<GridLayoutGroup>();
        // The two arrays line up with the frame arrays below: index 0 is Bronce and Camisetas, and
        // index 3 is Legendario and Guantes. tiers is also used further down to choose icon
        // counts.
        string[] tiers = { "Bronce", "Plata", "Oro", "Legendario" }, parts = { "Camisetas", "Pantalones", "Botas", "Guantes" };
        rsv.marcoBotonesTier = new Image[4];
        rsv.marcoBotonesPartes = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            rsv.marcoBotonesTier[i] = Make<Image>("Tier" + tiers[i], r);
            // Only the tier frames get an Animation and a Seleccionado child; the part frames are
            // plain images.
            rsv.marcoBotonesTier[i].gameObject.AddComponent<Animation>();
            Go("Seleccionado", rsv.marcoBotonesTier[i].transform);
            rsv.marcoBotonesPartes[i] = Make<Image>("Parte" + parts[i], r);
        }
        // One card prefab for each tier.
        rsv.cartaBronce = Card("CartaBronce");
        rsv.cartaPlata = Card("CartaPlata");
        rsv.cartaOro = Card("CartaOro");
        rsv.cartaLegendario = Card("CartaLegendario");
        int[] sizes = { 20, 15, 20, 10 };
        // Fills every public Sprite[] field whose name starts with iconos. Sprites are named after
        // the field, and the count comes from the tier the field name ends with: a field named
        // iconosPlata ends at index 1 and would get 15 sprites, iconosPlata0 to iconosPlata14.
        // Each such field must end in a tier name, because otherwise FindIndex returns -1 and
        // sizes[-1] throws.
        foreach (var f in typeof(RellenarScrollView).GetFields())
            if (f.FieldType == typeof(Sprite[]) && f.Name.StartsWith("iconos"))
                f.SetValue(rsv, Sprites(f.Name, sizes[Array.FindIndex(tiers, f.Name.EndsWith)]));
        rsv.mostrarAdquiridas = Make<Image>("MostrarAdquiridas", r);
        rsv.nombreText = Make<InputField>("NombreInput", r);
        rsv.dorsalText = Make<InputField>("DorsalInput", r);
        rsv.equiposDropdown = Make<Dropdown>("EquiposDropdown", r);
        rsv.equiposDropdown.captionText = Make<Text>("Equipo", rsv.equiposDropdown.transform);
        // Placeholder entries come first, then the teams, so a caller passing 2 gets Team 0 at
        // index 2; ChangeEquipo receives that raw index, placeholders included.
        for (int i = 0; i < extraTeamEntries; i++)
            rsv.equiposDropdown.options.Add(new Dropdown.OptionData("-"));
        for (int i = 0; i < Teams; i++)
            rsv.equiposDropdown.options.Add(new Dropdown.OptionData("Team " + i));
        // Shows the option at the current value in the caption, now that the options exist.
        rsv.equiposDropdown.RefreshShownValue();
        rsv.equiposDropdown.onValueChanged.AddListener(rsv.ChangeEquipo);
        return rsv;
    }

    /// <summary>A card prefab: CartaEquipacion with its Button, Animation, bonus texts, icon and hidden marks.</summary>
    private static GameObject Card(string name)
    {
        // The factory runs inside Engine.Prefab; the Nuevo, Tick and Luz marks start hidden.
        return Engine.Prefab(() =>
        {
            CartaEquipacion card = Make<CartaEquipacion>(name);
            card.gameObject.AddComponent<Animation>();
            card.bonusParada = Make<Text>("Parada", card.transform);
            card.bonusMonedas = Make<Text>("Monedas", card.transform);
            card.iconoParte = Make<Image>("Icono", card.transform);
            card.exclamacion = Go("Nuevo", card.transform, false);
            card.tick = Go("Tick", card.transform, false);
            card.luzSeleccionado = Go("Luz", card.transform, false);
            return card.gameObject;
        });
    }

    /// <summary>
    /// Each renderer gets a new material of its own, named like the renderer and set as its
    /// sharedMaterial.
    /// </summary>
    private static SkinnedMeshRenderer Skinned(string name, Transform parent)
    {
        SkinnedMeshRenderer r = Make<SkinnedMeshRenderer>(name, parent);
        r.sharedMaterial = Mat(name);
        return r;
    }

    private static Material Mat(string name)
    {
        // A material without a shader, identified only by its name.
        return new Material((Shader)null) { name = name };
    }

    private static Sprite[] Sprites(string name, int count)
    {
        // Names count up from 0, so Sprites("X", 3) gives X0, X1 and X2.
        Sprite[] s = new Sprite[count];
        for (int i = 0; i < count; i++)
            s[i] = Asset<Sprite>(name + i);
        return s;
    }

    private static GameObject[] Props(string name, int count)
    {
        // Makes count prop prefabs, each a plain object built by Engine.Prefab.
        GameObject[] p = new GameObject[count];
        for (int i = 0; i < count; i++)
            p[i] = Engine.Prefab(() => Go(name + i));
        return p;
    }
}
