/*
 * Drives character creation and the Home locker room through GameRun clicks, then reads the result
 * in three ways: the texture names on the keeper's renderers, the saved kit rebuilt from the
 * player, and the active cards in the wardrobe grid. Some tests restart with the same
 * GameRun.DataPath to show that what was saved is read back. Creation runs go online, so Dispose
 * always returns the game offline. Tests that change static state, such as the screen size or the
 * bronze kit count, restore it in a finally.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Character creation (CreacionPersonaje) and the locker room of Home: kit, skin, name, number, team.</summary>
public class EquipTests : System.IDisposable
{
    public void Dispose() => GameRun.Offline();

    /// <summary>
    /// Looked up on each use, so after a scene change or a restart they find the objects of the new
    /// scene.
    /// </summary>
    private static EquiparPortero Keeper => Object.FindObjectOfType<EquiparPortero>();
    private static RellenarScrollView Wardrobe => Object.FindObjectOfType<RellenarScrollView>();
    /// <summary>
    /// Rebuilt from the live player each time, so it shows the kit as a save would write it at that
    /// moment.
    /// </summary>
    private static SerializableEquipation Saved => new SerializablePlayerData(GameManager.Instance.player).currentEquipation;

    /// <summary>The texture path the keeper's renderer wears (missing art is a placeholder named after its path).</summary>
    private static string Worn(Renderer r) => r.material.GetTexture("_Diffuse")?.name;

    /// <summary>
    /// With activeOnly false, the cards hidden by a filter are kept as well.
    /// </summary>
    private static GameObject[] Cards(bool activeOnly = true) =>
        Enumerable.Range(0, Wardrobe.zonaEquipaciones.childCount).Select(i => Wardrobe.zonaEquipaciones.GetChild(i).gameObject)
            .Where(c => !activeOnly || c.activeSelf).ToArray();

    /// <summary>A tap on one card of the grid.</summary>
    private static void Tap(string card)
    {
        // First throws when no card has that name, which fails the test at that point; one frame
        // runs after the click before the test reads anything.
        Cards(false).First(c => c.name == card).GetComponent<Button>().onClick.Invoke();
        GameRun.Do("frames 1");
    }

    private static void Unlock(int tier, int outfit, int part)
    {
        // GetUnlockedEquipations is non-public, so reflection calls it, and the part is unlocked
        // on the object it returns, with no purchase.
        var unlocked = (UnlockedEquipation)typeof(PlayerData).GetMethod("GetUnlockedEquipations", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(GameManager.Instance.player, null);
        unlocked.UnlockEquipacion(tier, outfit, part);
    }

    /// <summary>
    /// The three steps from Home into locker customization, shared by the locker tests.
    /// </summary>
    private static readonly string[] Open = { "click CanvasGeneralController.ShowVestuario", "wait 1", "click RellenarScrollView.OpenCustomization" };

    private static string OpenLocker(params string[] more)
    {
        GameRun.StartIn("Home");
        return GameRun.Do(Open.Concat(more).ToArray());
    }

    /// <summary>Leaving creation checks the network (offline goes to the arcade hall), so these runs are online.</summary>
    private static string CreateCharacter()
    {
        GameRun.Online();
        GameRun.StartIn("CreacionPersonaje");
        // Two Next presses from the first starter kit reach the third one (index 2). One skin
        // press gives skin 1. Then the name and number are typed, and the exit leaves creation.
        return GameRun.Do("click Personalizacion.OnNextEquipacionButton", "click Personalizacion.OnNextEquipacionButton",
            "click Personalizacion.OnNextPielButton", "click Personalizacion.OnNombreChanged pepe", "click Personalizacion.OnNumeroChanged 7",
            "click Personalizacion.OnExitbutton") + ToHome() + GameRun.Do("show");
    }

    /// <summary>Frames until Home is on (at most 8 s of game time).</summary>
    private static string ToHome()
    {
        string output = "";
        // 240 single frames are the 8 s bound at 30 frames a second; the loop stops as soon as
        // Home is active.
        for (int i = 0; i < 240 && SceneManager.GetActiveScene().name != "Home"; i++)
        {
            output += GameRun.Do("frames 1");
        }
        // One more second of game time once Home is on, before the screen is read.
        return output + GameRun.Do("wait 1");
    }

    [Fact]
    public void CreatingTheCharacterSavesKitSkinNameAndNumberThenLoadsHome()
    {
        string screen = CreateCharacter();
        Assert.Contains("scene: Home", screen);
        // Third starter kit is kodak, index 2 as in the dictionary.
        Assert.Equal("Bronce/kodak/kodakTshirt", Saved.Camiseta);
        Assert.Equal("Bronce/kodak/kodakShoes", Saved.Botas);
        Assert.Equal(2, Saved.bonifCamiseta);
        Assert.Equal(2, Saved.bonifGuantes);
        Assert.Equal(1, Saved.currentSkin);
        // The typed name is stored upper-cased.
        Assert.Equal("PEPE", GameManager.Instance.player.GetName());
        Assert.Equal(7, GameManager.Instance.player.GetNumber());
        // Saving writes the name texture under RenderTexture in the run's data path.
        Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "RenderTexture", "GKName.png")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StarterKitsCycleBothWaysAndDressTheKeeper()
    {
        GameRun.StartIn("CreacionPersonaje");
        Assert.Equal("Bronce/crimson/crimsonTshirt", Worn(Keeper.Camiseta));
        GameRun.Do("click Personalizacion.OnPrevEquipacionButton");
        // Prev from the first starter kit wraps to sailor; two Next presses from sailor then pass
        // crimson and reach dolphin.
        Assert.Equal("Bronce/sailor/sailorTshirt", Worn(Keeper.Camiseta));
        Assert.Equal("Bronce/sailor/sailorSocks", Worn(Keeper.Calcetines));
        // Gloves wear the shorts texture, as the code loads it.
        Assert.Equal("Bronce/sailor/sailorShorts", Worn(Keeper.Guantes));
        GameRun.Do("click Personalizacion.OnNextEquipacionButton", "click Personalizacion.OnNextEquipacionButton");
        Assert.Equal("Bronce/dolphin/dolphinShoes", Worn(Keeper.Botas));
        GameRun.Do("click Personalizacion.OnPrevPielButton");
        // From the first skin, Prev wraps to Skin3.
        Assert.Equal("Skin3", Worn(Keeper.Piel[0]));
    }

    /// <summary>
    /// The defaults are Hero and 1. A name with a space or longer than eight letters is refused,
    /// and an eight-letter name is kept upper-cased. The numbers 0, 100 and empty are refused, and
    /// 99 is kept.
    /// </summary>
    [Theory]
    [InlineData("two words", null, "Hero", 1)]
    [InlineData("toolongname", null, "Hero", 1)]
    [InlineData("abcdefgh", null, "ABCDEFGH", 1)]
    [InlineData(null, "100", "Hero", 1)]
    [InlineData(null, "0", "Hero", 1)]
    [InlineData(null, "", "Hero", 1)]
    [InlineData(null, "99", "Hero", 99)]
    public void NameAndNumberFollowTheirRules(string typedName, string typedNumber, string name, int number)
    {
        GameRun.StartIn("CreacionPersonaje");
        Personalizacion screen = Object.FindObjectOfType<Personalizacion>();
        // Only one input is typed per case, so the other value must still read its default, Hero
        // or 1.
        if (typedName != null)
            screen.OnNombreChanged(typedName);
        else
            screen.OnNumeroChanged(typedNumber);
        Assert.Equal(name, GameManager.Instance.player.GetName());
        Assert.Equal(number, GameManager.Instance.player.GetNumber());
    }

    [Fact]
    public void TheKeeperInHomeWearsTheSavedKitAndTheNameTextureReadsBack()
    {
        CreateCharacter();
        // A new run on the same device goes to the locker room.
        GameRun.StartIn("Home", GameRun.DataPath);
        string screen = GameRun.Do("click CanvasGeneralController.ShowVestuario", "wait 1", "show");
        Assert.Contains("text: NombreCamiseta: PEPE", screen);
        Assert.Contains("text: NumeroCamiseta: 7", screen);
        Assert.Equal("Bronce/kodak/kodakTshirt", Worn(Keeper.Camiseta));
        Assert.Equal("Bronce/kodak/kodakShorts", Worn(Keeper.Pantalon));
        Assert.Equal("Skin1", Worn(Keeper.Piel[0]));
        // In the locker room the keeper stands at its canvas reference point.
        Assert.Equal(Keeper.canvasReference.position, Keeper.transform.position);
        // The name texture written on save is what the gameplay scenes load onto the kit.
        Keeper.rtt.LoadTexture();
        Texture name = Keeper.rtt.fontMaterial.material.GetTexture("_MainTex");
        Assert.Equal(256, name.width);
        Assert.Equal(64, name.height);
    }

    [Fact]
    public void LockerCardsAreFilteredByTierPartAndOwnership()
    {
        string screen = OpenLocker("show");
        Assert.Contains("panel: VestuarioCanvas", screen);
        // Opens on bronze, owned only: the five starter outfits, four parts each, the saved ones ticked.
        Assert.Equal(20, Cards().Length);
        // The tick marks the shirt of the saved kit, crimson for a new player, and no other owned
        // shirt.
        Assert.True(Cards().First(c => c.name == "crimsonTshirt").transform.Find("Tick").gameObject.activeSelf);
        Assert.False(Cards().First(c => c.name == "kodakTshirt").transform.Find("Tick").gameObject.activeSelf);

        // No silver card is owned, so the owned-only filter empties the grid and the notice panel
        // shows.
        screen = GameRun.Do("click RellenarScrollView.MostrarTier 1", "show");
        Assert.Empty(Cards());
        Assert.Contains("panel: AvisoNoEquipacion", screen);

        GameRun.Do("click RellenarScrollView.ToggleMostrarSoloAdquiridas");
        // Showing every silver card gives 15 outfits times 4 parts, 60 cards, all unowned, with
        // every part icon the same half-transparent grey.
        Assert.Equal(60, Cards().Length);
        Assert.All(Cards(), c => Assert.Equal(new Color(.5f, .5f, .5f, .5f), c.GetComponent<CartaEquipacion>().iconoParte.color));

        // Each MostrarParte click hides that part, so hiding parts 0 to 2 leaves only the 15
        // gloves cards.
        GameRun.Do("click RellenarScrollView.MostrarParte 0", "click RellenarScrollView.MostrarParte 1", "click RellenarScrollView.MostrarParte 2");
        Assert.Equal(15, Cards().Length);
        Assert.All(Cards(), c => Assert.EndsWith("Gloves", c.name));
        // The last part shown cannot be switched off.
        GameRun.Do("click RellenarScrollView.MostrarParte 3");
        Assert.Equal(15, Cards().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TryingALockedPartShowsItsBonusAndLockAndGuardarKeepsOnlyOwnedParts()
    {
        OpenLocker("click RellenarScrollView.MostrarTier 1", "click RellenarScrollView.ToggleMostrarSoloAdquiridas");
        // A locked silver shirt is worn as a preview, with its bonuses and the lock panel shown.
        Tap("pericoTshirt");
        string screen = GameRun.Do("show");
        Assert.Equal("Plata/perico/pericoTshirt", Worn(Keeper.Camiseta));
        Assert.Contains("text: CompareParada: +8", screen);
        Assert.Contains("text: CompareOro: +4", screen);
        Assert.Contains("panel: CandadoCamiseta", screen);

        GameRun.Do("click RellenarScrollView.MostrarTier 0");
        Tap("sailorShorts");
        // Guardar keeps only owned parts: the owned sailor shorts are saved, the locked silver
        // shirt is dropped, and the keeper goes back to the saved crimson shirt.
        screen = GameRun.Do("click EquiparPortero.Guardar", "show");
        Assert.Equal("Bronce/crimson/crimsonTshirt", Saved.Camiseta);
        Assert.Equal("Bronce/sailor/sailorShorts", Saved.Pantalon);
        Assert.Equal("Bronce/crimson/crimsonTshirt", Worn(Keeper.Camiseta));
        Assert.DoesNotContain("Candado", screen);
        Assert.DoesNotContain("CompareParada", screen);
        // The ticks follow the save: sailor shorts are now ticked and crimson shorts no longer
        // are.
        Assert.True(Cards().First(c => c.name == "sailorShorts").transform.Find("Tick").gameObject.activeSelf);
        Assert.False(Cards().First(c => c.name == "crimsonShorts").transform.Find("Tick").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RestoreEquipationUndoesThePreview()
    {
        OpenLocker("click RellenarScrollView.MostrarTier 1", "click RellenarScrollView.ToggleMostrarSoloAdquiridas");
        Tap("pericoShoes");
        // The shoes card also previews the socks of the same outfit, and RestoreEquipation puts
        // both back.
        Assert.Equal("Plata/perico/pericoSocks", Worn(Keeper.Calcetines));
        string screen = GameRun.Do("click EquiparPortero.RestoreEquipation", "show");
        Assert.Equal("Bronce/crimson/crimsonShoes", Worn(Keeper.Botas));
        Assert.Equal("Bronce/crimson/crimsonSocks", Worn(Keeper.Calcetines));
        Assert.DoesNotContain("Candado", screen);
        Assert.DoesNotContain("CompareParada", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EquipOptimalEquipationPreviewsTheBestOwnedPartOfEachSlot()
    {
        GameRun.StartIn("Home");
        // Unlock(tier, outfit, part) unlocks the gold shirt of outfit 3 and silver part 2 of
        // outfits 0 and 14.
        Unlock(2, 3, 0);
        Unlock(1, 0, 2);
        Unlock(1, 14, 2);
        GameRun.Do(Open.Append("click EquiparPortero.EquipOptimalEquipation").ToArray());
        var names = new DiccionarioEquipacionStringInt();
        Assert.Equal("Oro/" + names.GetNameOfEquipation(2, 3) + "/" + names.GetNameOfEquipation(2, 3) + "Tshirt", Worn(Keeper.Camiseta));
        // Of the two silver part-2 unlocks, outfit 14 is the one worn on the boots; the shorts and
        // gloves stay on sailor shorts, the best owned bronze here.
        Assert.StartsWith("Plata/" + names.GetNameOfEquipation(1, 14) + "/", Worn(Keeper.Botas));
        Assert.Equal("Bronce/sailor/sailorShorts", Worn(Keeper.Pantalon));
        Assert.Equal("Bronce/sailor/sailorShorts", Worn(Keeper.Guantes));
        // A preview only: the saved kit is unchanged until Guardar.
        Assert.Equal("Bronce/crimson/crimsonTshirt", Saved.Camiseta);
        GameRun.Do("click EquiparPortero.Guardar");
        // The saved tier is one above the Unlock tier: gold (2) is saved as 3 and silver (1) as 2.
        Assert.Equal(3, Saved.tierCamiseta);
        Assert.Equal(2, Saved.tierBotas);
        Assert.Equal(4, Saved.bonifGuantes);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASavedFullLegendarySetBringsItsPropsBallAndBackground()
    {
        GameRun.StartIn("Home");
        // All four parts of legendary outfit 8 make a full set.
        for (int part = 0; part < 4; part++)
            Unlock(3, 8, part);
        GameRun.Do(Open.Concat(new[] { "click EquiparPortero.EquipOptimalEquipation", "click EquiparPortero.Guardar" }).ToArray());

        // A fresh start from the same data path reads the saved set back.
        GameRun.StartIn("Home", GameRun.DataPath);
        string screen = GameRun.Do("click CanvasGeneralController.ShowVestuario", "wait 1", "show");
        Assert.Equal("Legendario/trex/trexTshirt", Worn(Keeper.Camiseta));
        // The T-Rex (legendary 8) wears its head prop and the four extra ones.
        Assert.Equal(1, Keeper.HeadBone.childCount);
        Assert.Equal(1, Keeper.HipBone.childCount);
        Assert.Equal(0, Keeper.LeftFemurBone.childCount);
        // The full set switches on the spherical ball and takes its ball, prop and background art
        // from the set.
        Assert.True(Keeper.sphericalBall.activeSelf);
        Assert.False(Keeper.hexagonalBall.activeSelf);
        Assert.Equal("Legendario/trex/trexBall", Keeper.sphereMat.GetTexture("_Diffuse").name);
        Assert.Equal("Legendario/trex/trexProp", Keeper.materialProps.GetTexture("_Diffuse").name);
        Assert.Equal("BackgroundLegendario8", Keeper.backgroundVestuario.sprite.name);
        Assert.Contains("panel: ParticulasTodoLegendario", screen);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LockerCardsGrowTallerOnAScreenLongerThanTheReference()
    {
        // Screen size is static, so the finally puts back 1080 by 1920 even when the assertion
        // fails.
        Screen.width = 2340;
        Screen.height = 1080;
        try
        {
            OpenLocker();
            Assert.Equal(255, Object.FindObjectOfType<VestuarioResizer>().gridLayout.cellSize.y);
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
        }
    }

    [Fact]
    public void AKitWithMoreOutfitsDiffersAndUnlockEverythingCoversItsOwnOutfits()
    {
        UnlockedEquipation mine = new UnlockedEquipation(), grown = new UnlockedEquipation();
        int size = UnlockedEquipation.GetSizeEquipacionesBronce();
        try
        {
            // Growing one instance changes the bronze size that all instances share.
            grown.UpdateBronce(size + 1);
            // Growing the shared bronze count by one lets the new last outfit, at index size, be
            // unlocked on this instance alone.
            grown.UnlockEquipacion(0, size, 0);
            Assert.False(mine == grown);
            Assert.True(mine != grown);
            // mine was built before the growth, and UnlockEverything covers only its own outfits,
            // so it counts size times 4 parts, not (size + 1) times 4; five starter outfits would
            // give 20.
            mine.UnlockEverything();
            Assert.Equal(size * 4, mine.GetUnlockedBronce());
        }
        finally
        {
            // Puts back the shared size so that later tests see the usual bronze count.
            grown.UpdateBronce(size);
        }
    }

    [Fact]
    public void SkinAndTeamChosenAtCreationAreSavedAndReadBackInHome()
    {
        GameRun.Online();
        GameRun.StartIn("CreacionPersonaje");
        // The creation dropdown has one entry before the teams: entry 8 is team 7, the last.
        GameRun.Do("click RellenarScrollView.ChangeEquipo 8", "click Personalizacion.OnNextPielButton", "click Personalizacion.OnNextPielButton",
            "click Personalizacion.OnExitbutton");
        ToHome();
        Assert.Equal(7, (int)GameManager.Instance.player.GetEquipacionEquipo());
        string dataPath = GameRun.DataPath;

        // Re-entering creation does not shift the stored team.
        GameRun.StartIn("CreacionPersonaje", dataPath);
        Assert.Equal(8, Wardrobe.equiposDropdown.value);
        Assert.Equal(7, (int)GameManager.Instance.player.GetEquipacionEquipo());

        // Home past its tutorials: the match details draw the chosen team's icon.
        GameRun.StartInHome(dataPath: dataPath);
        // Opening level 5's details makes the match panel draw the team icon.
        GameRun.Do("click WorldUIController.OnWorldButton 0", "wait 1", "click LevelSelectUIController.LoadLevelInfo 5");
        LevelSelectUIController levels = Object.FindObjectOfType<LevelSelectUIController>();
        // Same compares the sprite reference itself, entry 7 of TeamIcons.
        Assert.Same(levels.GetComponent<TeamIcons>().teamIcons[7], levels.iconoMiEquipacion.sprite);

        string screen = GameRun.Do(Open.Append("show").ToArray());
        Assert.Contains("text: Equipo: Team 7", screen);
        // The two Next skin presses at creation saved skin 2, which Home wears.
        Assert.Equal("Skin2", Worn(Keeper.Piel[0]));
        Assert.Equal(2, Saved.currentSkin);
        // In Home the skin buttons save at once, the skin list waits for Guardar.
        GameRun.Do("click RellenarScrollView.ChangeSkin false");
        // The false press steps the saved skin back by one, from 2 to 1.
        Assert.Equal(1, Saved.currentSkin);
        // (The Host's click reaches only the first ChangeSkin overload.)
        Wardrobe.ChangeSkin(3);
        Assert.Equal("Skin3", Worn(Keeper.Piel[0]));
        Assert.Equal(1, Saved.currentSkin);
        GameRun.Do("click EquiparPortero.Guardar");
        // Only Guardar writes the skin picked from the list, so the saved skin goes from 1 to 3.
        Assert.Equal(3, Saved.currentSkin);
    }
}
