/*
 * Opens the Home shop through GameRun commands and checks its sections, confirmation panel,
 * currency bookkeeping, timed offers and bag opening against the player's state. Private members
 * of PackTimeManager, OpenBagsController and PlayerData are reached through reflection with Call,
 * Loot and GetField. PackTimeManager's clock is set directly so offer times can be checked hour by
 * hour. Paid works out what an opened bag must have paid from its loot, and the bag tests compare
 * that with the change in coins, diamonds and new gear.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The Home shop (sections, purchases, real-money offers) and the opening of bags.</summary>
public class ShopTests
{
    private static T Call<T>(object o, string method)
    {
        // Finds an instance method, public or not, by name and calls it without arguments. A
        // missing name or a method that takes parameters throws.
        return (T)o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, null);
    }

    private static int Count(string screen, string text)
    {
        // Counts lines of the show output that start with the given text label, so "CartaCantidad"
        // matches "text: CartaCantidad…" lines only.
        return Regex.Matches(screen, "^text: " + text, RegexOptions.Multiline).Count;
    }

    // What the bottom bar's bag button does: it shows the bag panel.
    private static void OpenBagPanel()
    {
        // The panel may be inactive, so the search includes inactive children.
        SceneKit.Panels.First(p => p != null && p.name == "BagPanel").GetComponentInChildren<PanelAbrirBolsas>(true).AbrirPanelAbrirBolsas();
    }

    /// <summary>What the cards of the opened bag pay: coins (coin cards, gear already owned below legendary),
    /// diamonds (diamond cards, legendary gear already owned) and new gear.</summary>
    private static (int coins, int diamonds, int gear) Paid(LootBolsa[] lootz)
    {
        int coins = 0, diamonds = 0, gear = 0;
        foreach (LootBolsa l in lootz)
        {
            TipoItem t = l.GetTipoItem();
            // Relies on the TipoItem order: gear tiers from EQUIPACION_BRONCE through
            // EQUIPACION_LEGENDARIO, and coin cards at or below MONEDAS_LEGENDARIO.
            bool kit = t >= TipoItem.EQUIPACION_BRONCE && t <= TipoItem.EQUIPACION_LEGENDARIO;
            // Example: a repeated EQUIPACION_BRONCE card with quantity 50 adds 50 coins. A
            // repeated legendary card falls through to diamonds. Loot of any other type counts
            // toward none of the three.
            if (t <= TipoItem.MONEDAS_LEGENDARIO || kit && l.IsRepeated() && t != TipoItem.EQUIPACION_LEGENDARIO)
                coins += l.GetCantidad();
            else if (t == TipoItem.BILLETES_ORO || t == TipoItem.BILLETES_LEGENDARIO || kit && l.IsRepeated())
                diamonds += l.GetCantidad();
            else if (kit)
                gear++;
        }
        return (coins, diamonds, gear);
    }

    /// <summary>
    /// Reads the loot the scene's OpenBagsController drew for the bag just opened, through its
    /// private _lootz field.
    /// </summary>
    private static LootBolsa[] Loot => (LootBolsa[])typeof(OpenBagsController).GetField("_lootz", BindingFlags.Instance | BindingFlags.NonPublic)
        .GetValue(UnityEngine.Object.FindObjectOfType<OpenBagsController>());

    [Fact]
    public void ShopOpensOnTheAskedSectionAndTheTabsSwitchPanels()
    {
        GameRun.StartIn("Home");
        // The section index follows the Theory below: 0 bags, 1 energy, 2 coins, 3 power-ups.
        string energy = GameRun.Do("click CanvasGeneralController.OpenTienda 1", "wait 1", "show");
        Assert.Contains("panel: Tienda", energy);
        Assert.Contains("panel: BackTienda", energy);
        Assert.Contains("panel: SeccionEnergia", energy);
        Assert.Contains("text: Energia1Price: 25", energy);
        Assert.DoesNotContain("panel: SeccionBolsas", energy);
        Assert.DoesNotContain("panel: FloatingOffer", energy);

        // Once open, OpenTienda only changes the section, and drops a pending purchase.
        string powerUps = GameRun.Do("click TiendaController.SelectEnergia 0", "click CanvasGeneralController.OpenTienda 3", "show");
        Assert.Contains("panel: SeccionPowerUps", powerUps);
        Assert.Contains("text: PowerUp7Qty: x5", powerUps);
        Assert.DoesNotContain("panel: SeccionEnergia", powerUps);
        Assert.DoesNotContain("panel: ConfirmarCompra", powerUps);

        string bags = GameRun.Do("click ShopWindowManager.ActivarBolsas", "show");
        Assert.Contains("panel: SeccionBolsas", bags);
        Assert.DoesNotContain("panel: SeccionPowerUps", bags);
        // The scroll bar belongs only to the bills section and must appear and disappear with it.
        Assert.DoesNotContain("panel: ScrollBar", bags);
        string bills = GameRun.Do("click ShopWindowManager.ActivarBilletes", "show");
        Assert.Contains("panel: SeccionBilletes", bills);
        Assert.Contains("panel: ScrollBar", bills);
        Assert.Contains("text: Billetes3Qty: 1,000", bills);

        // TiendaClick toggles the shop, so clicking it while open closes both the shop and its
        // backdrop.
        string closed = GameRun.Do("click CanvasGeneralController.TiendaClick", "wait 1", "show");
        Assert.DoesNotContain("panel: Tienda", closed);
        Assert.DoesNotContain("panel: BackTienda", closed);
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData("SelectBolsa", 3, 0)]
    [InlineData("SelectEnergia", 1, 1)]
    [InlineData("SelectMonedas", 2, 2)]
    [InlineData("SelectPorDos", 0, 3)]
    public void BuyingAnItemTakesItsPriceInItsCurrencyAndGivesIt(string select, int index, int section)
    {
        GameRun.StartIn("Home");
        // DalnerixSoyRico gives enough of both currencies for any single item.
        GameRun.Do("click TopBarControl.DalnerixSoyRico");
        PlayerData p = GameManager.Instance.player;
        TiendaSettings precios = GameManager.Instance.precios;
        // The section picks the price list and the index picks the item. For example section 1,
        // index 1 is the second energy pack.
        ItemTienda item = new[] { precios.bolsas, precios.energia, precios.monedas, precios.powerUpsPorDos }[section][index];
        // How much of the bought thing the player has: bags of tier 3, energy, coins, or power-ups
        // of kind 2.
        Func<int> owned = new Func<int>[] { () => p.GetInventory().GetBags(3), () => p.GetEnergy().GetEnergy(),
            () => (int)p.GetCoins(), () => p.GetInventory().GetPowerUp(2) }[section];
        int before = owned(), coins = p.GetCoins(), diamonds = p.GetDiamonds();

        string confirm = GameRun.Do("click CanvasGeneralController.OpenTienda " + section, "wait 1", "click TiendaController." + select + " " + index, "show");
        Assert.Contains("panel: ConfirmarCompra", confirm);
        Assert.Contains(string.Format("text: ConfirmPrice: {0:n0}", (int)item.price), confirm);
        Assert.Contains(item.isHardCurrency ? "panel: BillIcon" : "panel: CoinIcon", confirm);

        string screen = GameRun.Do("click TiendaController.ConfirmPurchase", "wait 3", "show");
        Assert.DoesNotContain("panel: ConfirmarCompra", screen);
        int paidCoins = item.isHardCurrency ? 0 : (int)item.price, paidDiamonds = item.isHardCurrency ? (int)item.price : 0;
        Assert.Equal(before + (int)item.quantityToReceive, owned());
        // For the coins section owned() is the coin count too, so coins also rise by the quantity
        // bought. Both checks together need a coin pack paid in diamonds.
        Assert.Equal(coins - paidCoins + (section == 2 ? item.quantityToReceive : 0), (int)p.GetCoins());
        Assert.Equal(diamonds - paidDiamonds, (int)p.GetDiamonds());
        Assert.Contains(string.Format("text: Coins: {0:n0}", (int)p.GetCoins()), screen);
        Assert.Contains(string.Format("text: Diamonds: {0:n0}", (int)p.GetDiamonds()), screen);
        if (section == 0)
            Assert.Contains("text: BagCount: 1", screen);
        if (section == 1)
            Assert.Contains("text: Energy: " + p.GetEnergy().AString(), screen);
        // The purchase is saved.
        GameRun.Start(GameRun.DataPath);
        Assert.Equal(diamonds - paidDiamonds, (int)GameManager.Instance.player.GetDiamonds());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TooLittleCurrencyRefusesAndChangesNothing()
    {
        GameRun.StartIn("Home");
        PlayerData p = GameManager.Instance.player;
        p.AddCoins(100);
        p.AddDiamonds(5);
        string before = p.ToString();

        // Short of diamonds the window just closes; short of coins the coin section opens.
        string bills = GameRun.Do("click CanvasGeneralController.OpenTienda 1", "wait 1", "click TiendaController.SelectEnergia 0", "click TiendaController.ConfirmPurchase", "show");
        Assert.Contains("panel: SeccionEnergia", bills);
        Assert.DoesNotContain("panel: ConfirmarCompra", bills);
        // The first bag costs coins, more than the 100 held, so the coin section opens instead,
        // and no bag badge appears.
        string coins = GameRun.Do("click TiendaController.SelectBolsa 0", "click TiendaController.ConfirmPurchase", "wait 1", "show");
        Assert.Contains("panel: SeccionMonedas", coins);
        Assert.DoesNotContain("panel: BagBadge", coins);
        Assert.Equal(before, p.ToString());
        Assert.Equal(100, (int)p.GetCoins());
        Assert.Equal(5, (int)p.GetDiamonds());
    }

    [Fact]
    public void ShopShowsTheCurrentOffersWithTheirTimeAndBuysThemThroughTheStore()
    {
        GameRun.StartIn("Home");
        string screen = GameRun.Do("click CanvasGeneralController.OpenTienda 0", "wait 1", "show");
        // A separate PackTimeManager reading the same clock must pick the same offers the shop
        // shows.
        PackTimeManager ptm = new PackTimeManager();
        int daily = Call<int>(ptm, "GetCurrentDailyOffer"), weekly = Call<int>(ptm, "GetCurrentWeeklyOffer"), monthly = Call<int>(ptm, "GetCurrentMonthlyOffer");
        bool open = Call<bool>(ptm, "IsDailyOfferDay");
        // The daily offer panel appears only while a daily offer is open.
        Assert.Equal(open, screen.Contains("panel: OfertaDiaria" + daily));
        Assert.Single(Regex.Matches(screen, "panel: OfertaSemanal"));
        Assert.Contains("panel: OfertaSemanal" + weekly, screen);
        Assert.Contains("panel: OfertaMensual" + monthly, screen);

        // The countdowns, to the second (the shop refreshes them every second).
        double dailySeconds = Call<double>(ptm, open ? "GetSecondsLeftForDailyOffer" : "GetSecondsToNextDailyOffer");
        double weeklySeconds = Call<double>(ptm, "GetSecondsToNextWeeklyOffer");
        foreach (var (name, seconds) in new[] { ("DailyTime", dailySeconds), ("WeeklyTime", weeklySeconds) })
        {
            // Parses H:MM:SS from the label. The −2…+1 second window allows for the time between
            // the screen refresh and this read.
            int[] hms = Regex.Match(screen, "text: " + name + @": (\d+):(\d\d):(\d\d)").Groups.Values.Skip(1).Select(g => int.Parse(g.Value)).ToArray();
            Assert.InRange(hms[0] * 3600 + hms[1] * 60 + hms[2], seconds - 2, seconds + 1);
        }
        Assert.Contains("text: WeeklyPrice: $0.99", screen);

        // The offer buttons buy the current pack's product; the stand-in store takes no payment.
        string bought = GameRun.Do("click TiendaController.BuyWeeklyOffer", "frames 2", "click TiendaController.BuyMonthlyOffer", "frames 2", "show");
        // Product ids count from 1 while offer indices count from 0, so weekly offer 0 buys
        // weeklypack1.
        Assert.Contains("no payment for com.b24.weeklypack" + (weekly + 1), bought);
        Assert.Contains("no payment for com.b24.monthlypack" + (monthly + 1), bought);
        Assert.DoesNotContain("panel: LoadingScreen", bought);
    }

    [Fact]
    public void DailyOffersOpenWednesdayAndSundayAt17ForADay()
    {
        PackTimeManager ptm = new PackTimeManager();
        FieldInfo now = typeof(PackTimeManager).GetField("currentTime", BindingFlags.Instance | BindingFlags.NonPublic);
        DateTime monday = new DateTime(2026, 12, 14, 0, 30, 0);
        // Steps one hour at a time for a week from a Monday at 00:30, so no sample falls exactly
        // on a 17:00 opening.
        for (int h = 0; h < 7 * 24; h++)
        {
            DateTime t = monday.AddHours(h);
            now.SetValue(ptm, t);
            ptm.CalculateNextOffers();
            // The last opening at or before t, and the next one after it.
            DateTime last = Enumerable.Range(-7, 8).Select(d => t.Date.AddDays(d).AddHours(17))
                .Last(d => d <= t && (d.DayOfWeek == DayOfWeek.Wednesday || d.DayOfWeek == DayOfWeek.Sunday));
            DateTime next = Enumerable.Range(0, 8).Select(d => t.Date.AddDays(d).AddHours(17))
                .First(d => d > t && (d.DayOfWeek == DayOfWeek.Wednesday || d.DayOfWeek == DayOfWeek.Sunday));
            // An offer stays open for 24 hours. Example: Thursday 10:30 is open with 6.5 h (23,400
            // s) left. At Thursday 17:30 it is closed, and the next opening, Sunday 17:00, is 71.5
            // h away.
            bool open = t < last.AddDays(1);
            Assert.True(open == Call<bool>(ptm, "IsDailyOfferDay"), t.ToString("ddd HH:mm"));
            if (open)
                Assert.Equal((last.AddDays(1) - t).TotalSeconds, Call<double>(ptm, "GetSecondsLeftForDailyOffer"));
            else
                Assert.Equal((next - t).TotalSeconds, Call<double>(ptm, "GetSecondsToNextDailyOffer"));
        }
    }

    [Fact]
    public void EachDailyOfferKeepsItsIndexThroughItsDayAndTheNextOneFollows()
    {
        PackTimeManager ptm = new PackTimeManager();
        FieldInfo now = typeof(PackTimeManager).GetField("currentTime", BindingFlags.Instance | BindingFlags.NonPublic);
        // Sets the clock field, recomputes the offers and returns the daily offer index for that
        // time.
        Func<DateTime, int> offer = t => { now.SetValue(ptm, t); Call<object>(ptm, "SetCurrentOffers"); return Call<int>(ptm, "GetCurrentDailyOffer"); };
        // Two weeks of openings: Wednesday 17:00, Sunday 17:00, ...
        DateTime[] openings = Enumerable.Range(0, 4).Select(i => new DateTime(2026, 12, 16, 17, 0, 0).AddDays(i / 2 * 7 + i % 2 * 4)).ToArray();
        for (int i = 0; i < openings.Length; i++)
        {
            // 23 hours after opening is still within the same 24-hour window, so the index must
            // not change.
            Assert.Equal(offer(openings[i]), offer(openings[i].AddHours(23)));
            if (i > 0)
                Assert.Equal((offer(openings[i - 1]) + 1) % 3, offer(openings[i]));
        }
    }

    [Theory]
    [InlineData(0, 4)]
    [InlineData(1, 5)]
    [InlineData(2, 6)]
    [InlineData(3, 6)]
    public void OpeningABagGrantsItsLootShowsItsCardsAndSaves(int tier, int items)
    {
        GameRun.StartIn("Home");
        PlayerData p = GameManager.Instance.player;
        p.GetInventory().AddBag(tier, 1);
        int coins = p.GetCoins(), diamonds = p.GetDiamonds();

        OpenBagPanel();
        string panel = GameRun.Do("frames 2", "show");
        Assert.Contains("text: BolsasTier" + tier + ": 1", panel);
        // One NextCard tap and half a second for each card the tier holds: items taps reveal them
        // all.
        string[] taps = Enumerable.Repeat(new[] { "click OpenBagsController.NextCard", "wait 0.5" }, items).SelectMany(x => x).ToArray();
        // The two seconds let the opening animation finish before the first card is tapped.
        GameRun.Do("click PanelAbrirBolsas.OpenBag " + tier, "wait 2");
        string cards = GameRun.Do(taps.Append("show").ToArray());
        Assert.Contains("panel: BagMenu", cards);
        // Every card shows either a quantity label or a bonus label, so the two counts together
        // must equal the tier's card count.
        Assert.Equal(items, Count(cards, "CartaCantidad") + Count(cards, "BonusParadas"));
        Assert.Contains("text: BolsasTier" + tier + ": 0", cards);

        Assert.Equal(0, (int)p.GetInventory().GetBags(tier));
        var paid = Paid(Loot);
        // Each new gear item must appear in the player's new-equipment list, and repeated ones
        // must not.
        Assert.Equal(paid.gear, p.GetNewEquipations().Count);
        Assert.Equal(coins + paid.coins, (int)p.GetCoins());
        Assert.Equal(diamonds + paid.diamonds, (int)p.GetDiamonds());
        // One tap past the last card closes the bag menu, and the bag badge goes away with no bags
        // left.
        string closed = GameRun.Do("click OpenBagsController.NextCard", "wait 1", "show");
        Assert.DoesNotContain("panel: BagMenu", closed);
        Assert.DoesNotContain("panel: BagBadge", closed);
        Assert.Contains(string.Format("text: Coins: {0:n0}", (int)p.GetCoins()), closed);
        Assert.Empty(Engine.Exceptions);

        string saved = p.ToString();
        GameRun.Start(GameRun.DataPath);
        Assert.Equal(saved, GameManager.Instance.player.ToString());
    }

    [Fact]
    public void GearAlreadyOwnedTurnsIntoCoins()
    {
        GameRun.StartIn("Home");
        PlayerData p = GameManager.Instance.player;
        // Unlocks all gear through the private getter, so every gear card drawn is repeated.
        Call<UnlockedEquipation>(p, "GetUnlockedEquipations").UnlockEverything();
        p.GetInventory().AddBag(0, 1);
        int coins = p.GetCoins();
        DefinirLoot loot = new DefinirLoot();

        OpenBagPanel();
        GameRun.Do("click PanelAbrirBolsas.OpenBag 0", "wait 2", "click OpenBagsController.NextCard", "wait 0.5");
        Assert.Empty(p.GetNewEquipations());
        // Both gear slots repeat and pay the tier's coins, beside the coin slot.
        Assert.All(Loot.Take(2), l => Assert.Equal((true, loot.GetMonedas(0)), (l.IsRepeated(), l.GetCantidad())));
        Assert.Equal(coins + Paid(Loot).coins, (int)p.GetCoins());
        // With nothing new, no card may show its new label.
        Assert.All(UnityEngine.Object.FindObjectsOfType<CartaItemTienda>(), c => Assert.False(c.newLabel.activeSelf));
    }

    [Fact]
    public void ALootCardTappedTwiceTakesItsOwnSlot()
    {
        GameRun.StartIn("Home");
        GameManager.Instance.player.GetInventory().AddBag(0, 1);
        OpenBagPanel();
        // Two taps send the first two cards toward their slots. The second is still moving when it
        // is tapped again below.
        GameRun.Do("frames 2", "click PanelAbrirBolsas.OpenBag 0", "wait 2", "click OpenBagsController.NextCard", "click OpenBagsController.NextCard");
        var cards = (System.Collections.Generic.List<CartaItemTienda>)typeof(OpenBagsController).GetField("_cartas", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(UnityEngine.Object.FindObjectOfType<OpenBagsController>());
        // The second card, on its way to its slot, is tapped again.
        cards[1].OnClick();
        GameRun.Do("wait 0.5");
        // The extra tap must leave the card at position 1 under its parent and keep Hueco2 active.
        Assert.Equal(1, cards[1].transform.GetSiblingIndex());
        Assert.True(cards[1].transform.parent.Find("Hueco2").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithNoBagOfThatTierThePurchasePanelOpens()
    {
        GameRun.StartIn("Home");
        OpenBagPanel();
        // There is no tier 2 bag on a fresh player, so opening one shows the bag purchase panel
        // instead of the bag menu.
        string screen = GameRun.Do("click PanelAbrirBolsas.OpenBag 2", "wait 1", "show");
        Assert.Contains("panel: CompraBolsas", screen);
        Assert.DoesNotContain("panel: BagMenu", screen);
        Assert.Equal(0, (int)GameManager.Instance.player.GetInventory().GetBags(2));
    }
}
