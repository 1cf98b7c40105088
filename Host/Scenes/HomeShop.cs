// The shop and bag-opening panels of scene Home.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Creates the Home scene's shop and bag-opening hierarchy at run time through SceneKit's UI and
/// UIPanel helpers, and hands each created object to fields of TiendaController, ShopWindowManager,
/// TiendaScrollView, UpdateHardCurrencyFromIAP, PanelAbrirBolsas and OpenBagsController. Build
/// makes the shop, then calls BuildBags for the bag panel and the opening screen. One 15-slot
/// purchase array is shared by Build and Offers, each writing its own range of product slots, and
/// every slot must be set before the glow animations are added. Buttons fixes the child order that
/// the cash and pack loops here and TiendaController.FillButtons read back by index.
/// cgc.floatingOffer and cgc.menuSFX are read, so they must be set before Build runs.
/// </summary>
public static class HomeShop
{
    /// <summary>Builds the shop and bag panels under the Home canvas and sets their fields on CanvasGeneralController.</summary>
    public static void Build(CanvasGeneralController cgc, Transform canvas)
    {
        // The controller gives the network date to DailyManager and RateManager, so it is active from the start.
        TiendaController tc = cgc.tc = UI<TiendaController>("TiendaController", canvas);
        // The same panel is stored on cgc.tienda; its exit clip is added under its own name and
        // does not autoplay, so it runs only when played by that name.
        GameObject tienda = cgc.tienda = UIPanel("Tienda", canvas);
        Animation salida = tienda.AddComponent<Animation>();
        salida.playAutomatically = false;
        salida.AddClip(new AnimationClip("PanelTienda_Salida", 0.3f), "PanelTienda_Salida");
        cgc.backTiendaButton = UIPanel("BackTienda", canvas);
        Transform t = tienda.transform;

        // Sections in OpenTienda's numbering (bags, energy, coins, power-ups), plus the diamond packs.
        string[] names = { "SeccionBolsas", "SeccionEnergia", "SeccionMonedas", "SeccionPowerUps" };
        ScrollRect scroll = UI<ScrollRect>("Scroll", t);
        scroll.gameObject.AddComponent<ScrollViewManager>();
        // One array is shared by cgc.seccionesTienda and tc.secciones, so the canvas and the
        // controller's ShowCategory act on the same four panels.
        cgc.seccionesTienda = tc.secciones = new GameObject[4];
        for (int i = 0; i < 4; i++)
            tc.secciones[i] = UIPanel(names[i], scroll.transform, i == 0);
        // The diamond section stays out of tc.secciones, so ShowCategory never toggles it; only
        // the tabs reach it, through PanelBilletes.
        GameObject billetes = UIPanel("SeccionBilletes", scroll.transform);
        // Counts must cover TiendaSettings, because FillButtons writes botones[first + i] for
        // every item and a longer settings list throws; the 8 power-up buttons hold all four
        // power-up lists back to back.
        tc.botonesBolsas = Buttons("Bolsa", 4, tc.secciones[0].transform);
        tc.botonesEnergia = Buttons("Energia", 3, tc.secciones[1].transform);
        tc.botonesMonedas = Buttons("Monedas", 3, tc.secciones[2].transform);
        tc.botonesPowerUps = Buttons("PowerUp", 8, tc.secciones[3].transform);

        ShopWindowManager tabs = tienda.AddComponent<ShopWindowManager>();
        Image[] tab = new Image[4];
        Text[] label = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            tab[i] = UI<Image>("Tab" + i, t);
            label[i] = UI<Text>("TabLabel" + i, tab[i].transform);
        }
        // Tab order is not section order: tab 0 is coins (secciones[2]), tab 1 diamonds, tab 2
        // bags (secciones[0]) and tab 3 power-ups (secciones[3]); the energy section has no tab.
        tabs.BotonMonedas = tab[0]; tabs.BotonBilletes = tab[1]; tabs.BotonBolsas = tab[2]; tabs.BotonPowerUp = tab[3];
        tabs.TextMonedas = label[0]; tabs.TextBilletes = label[1]; tabs.TextBolsas = label[2]; tabs.TextPowerUp = label[3];
        tabs.PanelMonedas = tc.secciones[2]; tabs.PanelBilletes = billetes; tabs.PanelBolsas = tc.secciones[0]; tabs.PanelPowerUp = tc.secciones[3];
        tabs.ScrollBar = UIPanel("ScrollBar", t);

        ScrollMagnet magnet = UI<ScrollMagnet>("ScrollMagnet", t);
        magnet.shop = tienda;
        ScrollCollider drag = UI<ScrollCollider>("ScrollCollider", t);
        drag.gameObject.AddComponent<Collider>();

        // Real-money products in IAP order: cash 0-3, permanent packs 4-7, then the offers.
        Transform[] purchase = new Transform[15];
        Button[] cash = Buttons("Billetes", 4, billetes.transform);
        tc.billetesCantidades = new TextMeshProUGUI[4];
        tc.billetesPrices = new TextMeshProUGUI[4];
        // Quantity and price texts are taken back by child index, which relies on Buttons creating
        // the Qty text before the Price text.
        for (int i = 0; i < 4; i++)
        {
            purchase[i] = cash[i].transform;
            tc.billetesCantidades[i] = cash[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            tc.billetesPrices[i] = cash[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }

        // The offer carousel: 4 pages (daily, weekly, monthly, permanent packs) and their dots.
        TiendaScrollView carousel = UI<TiendaScrollView>("Ofertas", t);
        carousel.myScrollRect = UI<ScrollRect>("OfertasScroll", carousel.transform);
        // The zone is both the scroll rect's content and the carousel's OfertasZone, so the pages
        // placed in it scroll together.
        carousel.OfertasZone = carousel.myScrollRect.content = UI<RectTransform>("OfertasZone", carousel.myScrollRect.transform);
        Transform zone = carousel.OfertasZone;
        carousel.oferta1 = UI<RectTransform>("PaginaDiaria", zone);
        carousel.oferta1.sizeDelta = new Vector2(600, 300);
        carousel.oferta2 = UI<RectTransform>("PaginaSemanal", zone);
        // The monthly and pack pages are kept only as locals; the carousel holds fields just for
        // the first two pages and the four dots.
        Transform monthly = UI<RectTransform>("PaginaMensual", zone), packs = UI<RectTransform>("PaginaPacks", zone);
        carousel.Punto1 = UI<Image>("Punto1", carousel.transform);
        carousel.Punto2 = UI<Image>("Punto2", carousel.transform);
        carousel.Punto3 = UI<Image>("Punto3", carousel.transform);
        carousel.Punto4 = UI<Image>("Punto4", carousel.transform);
        // Offer slots follow the cash and pack ranges: daily 8-10, weekly 11-12, monthly 13-14, so
        // 3 + 2 + 2 fills the array up to index 14 exactly.
        tc.dailyOffers = Offers("OfertaDiaria", 3, carousel.oferta1, purchase, 8);
        tc.weeklyOffers = Offers("OfertaSemanal", 2, carousel.oferta2, purchase, 11);
        tc.monthlyOffers = Offers("OfertaMensual", 2, monthly, purchase, 13);
        tc.dailyOfferTime = UI<TextMeshProUGUI>("DailyTime", carousel.oferta1);
        tc.dailyOfferPrice = UI<TextMeshProUGUI>("DailyPrice", carousel.oferta1);
        tc.weeklyOfferTime = UI<TextMeshProUGUI>("WeeklyTime", carousel.oferta2);
        tc.weeklyOfferPrice = UI<TextMeshProUGUI>("WeeklyPrice", carousel.oferta2);
        tc.monthlyOfferPrice = UI<TextMeshProUGUI>("MonthlyPrice", monthly);
        // Packs fill slots 4-7, and only their price child (index 1) is read.
        Button[] pack = Buttons("Pack", 4, packs);
        tc.packPrices = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            purchase[4 + i] = pack[i].transform;
            tc.packPrices[i] = pack[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        // The IAP effect component sits on the controller's object and receives the purchase
        // buttons in slot order, the floating offer and the shop.
        UpdateHardCurrencyFromIAP iapFx = tc.gameObject.AddComponent<UpdateHardCurrencyFromIAP>();
        iapFx.purchaseButtons = purchase;
        iapFx.offerPack = cgc.floatingOffer.transform;
        iapFx.tienda = tienda;
        // By here slots 0-3, 4-7 and 8-14 are all set; an empty slot would throw on b.gameObject.
        foreach (Transform b in purchase)
        {
            // The frame glow is the default clip, and the click clip is added by name beside it.
            Animation glow = b.gameObject.AddComponent<Animation>();
            glow.clip = new AnimationClip("BrilloMarcoTienda", 1f);
            glow.AddClip(new AnimationClip("Botones_Click", 0.2f), "Botones_Click");
        }

        // The confirmation window lives under the shop with both currency icons, of which
        // SelectItem shows one per item.
        GameObject confirm = tc.purchaseConfirmationWindow = UIPanel("ConfirmarCompra", t);
        tc.confirmationQuantity = UI<TextMeshProUGUI>("ConfirmQuantity", confirm.transform);
        tc.confirmationPrice = UI<TextMeshProUGUI>("ConfirmPrice", confirm.transform);
        tc.confirmationCoinIcon = UIPanel("CoinIcon", confirm.transform);
        tc.confirmationBillIcon = UIPanel("BillIcon", confirm.transform);

        BuildBags(cgc, canvas);
    }

    // The bag panel (counts per tier) and the bag-opening screen with its cards.
    private static void BuildBags(CanvasGeneralController cgc, Transform canvas)
    {
        // PanelAbrirBolsas shows and hides its parent.
        PanelAbrirBolsas panel = UI<PanelAbrirBolsas>("PanelAbrirBolsas", UIPanel("BagPanel", canvas).transform);
        // The closing clip is the default clip but does not autoplay, so it waits to be played.
        Animation close = panel.gameObject.AddComponent<Animation>();
        close.playAutomatically = false;
        close.clip = new AnimationClip("CerrarPanelBolsas", 0.2f);
        // One count text per bag tier 0-3, the same tiers TiendaController.SelectBolsa sells.
        panel.textosCantidadBolsas = new Text[4];
        for (int i = 0; i < 4; i++)
            panel.textosCantidadBolsas[i] = UI<Text>("BolsasTier" + i, panel.transform);
        panel.cancelButton = UI<Button>("Cancel", panel.transform);
        panel.panelCompraBolsas = UIPanel("CompraBolsas", panel.transform);

        // The controller listens while active, so it is not under the bag menu it shows.
        OpenBagsController obc = UI<OpenBagsController>("OpenBagsController", canvas);
        GameObject menu = obc.bagMenu = UIPanel("BagMenu", canvas);
        // A single AbrirBolsa on the bag menu is shared by the opening controller and the bag
        // panel.
        AbrirBolsa bolsa = obc.bolsa = panel.bolsa = menu.AddComponent<AbrirBolsa>();
        // FindObjectOfType gives null when no TopBarControl exists, so bolsa.TopBar stays null
        // unless the top bar is already in the scene.
        bolsa.TopBar = Object.FindObjectOfType<TopBarControl>();
        // cgc.menuSFX is copied here, so it must already be set on the controller.
        obc.sfx = cgc.menuSFX;

        // The bag model: its clip's events light the particles and bring out the first card.
        OpeningBagAnimationEvents model = UI<OpeningBagAnimationEvents>("BolsaModelo", menu.transform);
        model.gameObject.AddComponent<ToggleAnimation>();
        model.obg = obc;
        model.idle = Particles("Idle", model.transform, true);
        model.apertura = Particles("Apertura", model.transform, false);
        model.brillosOro = Particles("BrillosOro", model.transform, false);
        model.rayosLegen = Particles("RayosLegendario", model.transform, false);
        model.bouncingGrass = Particles("BouncingGrass", model.transform, false);
        model.forwardGrassAnim = model.bouncingGrass.gameObject.AddComponent<Animation>();
        model.forwardGrassAnim.clip = new AnimationClip("ForwardGrass", 0.5f);
        AnimationClip open = new AnimationClip("AbrirBolsa", 1f);
        // Animation events call methods by name on the components of the object playing the clip;
        // the Animation is added to the model's object, so these four names reach
        // OpeningBagAnimationEvents and fire at 0.2, 0.3, 0.8 and 1 s of the 1 s clip.
        foreach (var e in new[] { ("PlayApertura", 0.2f), ("PlayBouncingGrass", 0.3f), ("SalidaCarta", 0.8f), ("StopParticles", 1f) })
            open.AddEvent(new AnimationEvent { functionName = e.Item1, time = e.Item2 });
        obc.bagAnimation = model.gameObject.AddComponent<Animation>();
        obc.bagAnimation.clip = open;
        obc.bagAnimation.playAutomatically = false;

        obc.salidaCartas = UI<RectTransform>("SalidaCartas", menu.transform);
        // Card i takes the place of placeholder 2*i (6 cards at most).
        obc.layoutCartas = UI<RectTransform>("LayoutCartas", menu.transform);
        // Odd placeholders never hold a card: card 0 goes to Hueco0, card 5 to Hueco10.
        for (int i = 0; i < 12; i++)
            UI<RectTransform>("Hueco" + i, obc.layoutCartas);
        obc.particulasMonedas = Particles("ParticulasMonedas", menu.transform, false);
        obc.particulasBilletes = Particles("ParticulasBilletes", menu.transform, false);
        obc.cantidadText = UI<TextMeshProUGUI>("CantidadLoot", menu.transform, false);
        // The Carta method itself is handed over as the card builder, not a built card.
        obc.cartaPrefab = Engine.Prefab(Carta);
    }

    // A loot card: "Clicked" sends it to the "Fuera" state that CartaItemTienda waits for.
    private static GameObject Carta()
    {
        // A null parent makes the card a root object.
        CartaItemTienda card = UI<CartaItemTienda>("Carta", null);
        card.gameObject.AddComponent<CanvasGroup>();
        card.gameObject.AddComponent<Button>();
        // Entrada is added first, then Fuera, and the only transition added leads to Fuera on the
        // Clicked trigger.
        RuntimeAnimatorController ctl = new RuntimeAnimatorController();
        ctl.AddState("Entrada", new AnimationClip("Entrada", 0.3f));
        ctl.AddState("Fuera", new AnimationClip("Fuera", 0.3f));
        ctl.AddTransition("Clicked", "Fuera");
        card.gameObject.AddComponent<Animator>().runtimeAnimatorController = ctl;
        card.image = UI<Image>("Icono", card.transform);
        card.quantity = UI<TextMeshProUGUI>("CartaCantidad", card.transform);
        card.bonusParadas = UI<TextMeshProUGUI>("BonusParadas", card.transform);
        card.bonusOro = UI<TextMeshProUGUI>("BonusOro", card.transform);
        card.newLabel = UIPanel("Nuevo", card.transform);
        // The appear curve maps 0 to 0 and 1 to 1 linearly, so 0.5 gives 0.5.
        card.layoutAppearScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
        return card.gameObject;
    }

    // Item buttons: child 0 the quantity, child 1 the price.
    private static Button[] Buttons(string name, int n, Transform parent)
    {
        // Each button is named name+i, with children created in order, e.g. Bolsa2 with Bolsa2Qty
        // at child 0 and Bolsa2Price at child 1.
        Button[] buttons = new Button[n];
        for (int i = 0; i < n; i++)
        {
            buttons[i] = UI<Button>(name + i, parent);
            UI<TextMeshProUGUI>(name + i + "Qty", buttons[i].transform);
            UI<TextMeshProUGUI>(name + i + "Price", buttons[i].transform);
        }
        return buttons;
    }

    /// <summary>
    /// Writes offer i's transform to purchase[first + i], so callers must pick ranges that neither
    /// overlap nor pass the array end; first 11 with n 2 fills slots 11 and 12.
    /// </summary>
    private static GameObject[] Offers(string name, int n, Transform page, Transform[] purchase, int first)
    {
        GameObject[] offers = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            offers[i] = UIPanel(name + i, page);
            purchase[first + i] = offers[i].transform;
        }
        return offers;
    }

    /// <summary>
    /// Looping is set per system and the duration is fixed at 0.5 s; among the bag effects only
    /// Idle loops.
    /// </summary>
    private static ParticleSystem Particles(string name, Transform parent, bool loop)
    {
        ParticleSystem ps = UI<ParticleSystem>(name, parent);
        ps.loop = loop;
        ps.duration = 0.5f;
        return ps;
    }
}
