// The scenes of the game, built as their scene files would build them (the Host's part of Unity).
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static class GameScenes
{
    /// <summary>The build settings: scene names by build index, as MusicSource and RellenarScrollView read them.</summary>
    public static void Register()
    {
        // The asset resolver ignores the type: only the name "TutorialConversationPanel" resolves,
        // to the lazily built tutorial prefab, and every other request gets null.
        GameAssets.Resolve = (type, name) => name == "TutorialConversationPanel" ? GameplayScenes.TutorialPanel : null;
        // The build indices here are what LoadScene(0) in HostProgram.Start and any index-based
        // lookup rely on, so reordering them changes which scene each index loads.
        SceneManager.Register("GameInit", 0, BuildGameInit);
        SceneManager.Register("CreacionPersonaje", 1, CharacterScene.Build);
        SceneManager.Register("Home", 2, HomeScene.Build);
        SceneManager.Register("Intenneh", 3, BuildIntenneh);
        SceneManager.Register("GameplayDayTraining", 4, GameplayScenes.BuildTraining);
        SceneManager.Register("GameplayDayMatch", 5, GameplayScenes.BuildDayMatch);
        SceneManager.Register("GameplayNightMatch", 6, GameplayScenes.BuildNightMatch);
        SceneManager.Register("ULTIMATEDEBUG", 7, GameplayScenes.BuildDebug);
    }

    private static void BuildGameInit()
    {
        GameManager gm = Make<GameManager>("GameManager");
        // The GameManager gets its level data and shop prices before any other object of the scene
        // is made.
        gm.levelData = GameAssets.LoadLevels();
        gm.precios = GameAssets.Load<TiendaSettings>("Data/TiendaSettings");

        SceneLoader loader = Make<SceneLoader>("SceneLoader");
        // The loading canvas sits on the SceneLoader object and starts disabled. Visible checks
        // ancestor canvases, so the loading panels and the notification panel under it count as
        // hidden for Show, press and pick until that canvas is enabled.
        loader.loadingCanvas = loader.gameObject.AddComponent<Canvas>();
        loader.loadingCanvas.enabled = false;
        loader.canvasGroup = loader.gameObject.AddComponent<CanvasGroup>();
        loader.loadingScene = Panel("LoadingScene", loader.transform);
        loader.english = Go("LogoEnglish", loader.loadingScene.transform);
        loader.spanish = Go("LogoSpanish", loader.loadingScene.transform);
        loader.tipText = Make<TextMeshProUGUI>("Tip", loader.loadingScene.transform);
        loader.gearToShow = Make<Image>("Gear", loader.loadingScene.transform);
        loader.loadingBar = Make<Image>("LoadingBar", loader.loadingScene.transform);
        loader.legendaryGear = new[] { Asset<Sprite>("LegendaryGear") };
        loader.loadingScreen = Panel("LoadingScreen", loader.transform);
        loader.loadingCircle = Go("LoadingCircle", loader.loadingScreen.transform).transform;
        loader.notificationPanel = Panel("NotificationPanel", loader.transform);
        loader.notificationText = Make<TextMeshProUGUI>("NotificationText", loader.notificationPanel.transform);
        SetActiveButton("NotificationClose", loader.notificationPanel.transform, loader.notificationPanel, false);

        Make<MacroAdsManager>("MacroAdsManager");
        Make<FacebookManager>("FacebookManager");
        Make<FirebaseManager>("FirebaseManager");
        Make<PlayFabCrossPromotionManager>("PlayFabCrossPromotionManager");
        Make<MusicSource>("MusicSource");
        DebugHelper debug = Make<DebugHelper>("DebugHelper");
        // Two test materials are made with different shaders, and DebugHelper's ShaderName text
        // sits under its DebugButtons panel.
        debug.testMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Mobile/Diffuse")) };
        debug.buttons = Panel("DebugButtons", debug.transform);
        debug.shaderName = Make<Text>("ShaderName", debug.buttons.transform);

        PlayFabLoginHandler login = Make<PlayFabLoginHandler>("PlayFabHandler");
        login.titleId = "GK01";

        GameObject canvas = Go("Canvas");
        AccountConflict conflict = Make<AccountConflict>("AccountConflict", canvas.transform);
        conflict.conflictPanel = Panel("ConflictPanel", conflict.transform);
        // Each side of the conflict panel is its own PlayerProgressUI, filled field by field by
        // Progress.
        conflict.localProgress = Progress("Local", conflict.conflictPanel.transform);
        conflict.cloudProgress = Progress("Cloud", conflict.conflictPanel.transform);
        conflict.localBackground = Make<Image>("LocalBackground", conflict.conflictPanel.transform);
        conflict.cloudBackground = Make<Image>("CloudBackground", conflict.conflictPanel.transform);
        conflict.warningPanel = Panel("ConflictWarning", conflict.transform);
        conflict.models = Panel("Models", conflict.transform);
        // Both keeper models are built the same way; only the local one's EquiparPortero goes to
        // the initializer, and the cloud one is only flagged with isCloudModel.
        EquiparPortero local = HomeLocker.Keeper("LocalModel", conflict.models.transform, true);
        HomeLocker.Keeper("CloudModel", conflict.models.transform, true).isCloudModel = true;

        GameInitializer init = Make<GameInitializer>("GameInitializer", canvas.transform);
        init.playFabLogin = login;
        init.conflict = conflict;
        init.localEquip = local;
        init.gdpr = Panel("GDPR", canvas.transform);
        init.loginOptions = Panel("LoginOptions", canvas.transform);
        init.facebookLoginPanel = Panel("FacebookLoginPanel", canvas.transform);

        // Wire runs last, once every root object of the scene exists.
        Wire(SceneManager.GetActiveScene().GetRootGameObjects());
    }

    /// <summary>One side of the conflict panel: a text per field, named after its side ("Local.coins").</summary>
    private static PlayerProgressUI Progress(string side, Transform parent)
    {
        PlayerProgressUI ui = Make<PlayerProgressUI>(side + "Progress", parent);
        // For each public instance field declared on PlayerProgressUI itself (not inherited), a
        // child named side plus field is made, and a component of that field's type is added to it
        // and stored in the field. A coins field under side "Local" becomes the object
        // "Local.coins".
        foreach (System.Reflection.FieldInfo f in typeof(PlayerProgressUI).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
            f.SetValue(ui, Go(side + "." + f.Name, ui.transform).AddComponent(f.FieldType));
        return ui;
    }

    private static void BuildIntenneh()
    {
        GameObject canvas = Go("Canvas");
        HallController hall = Make<HallController>("HallController", canvas.transform);
        // The warning window is registered in Panels, so Show reports it whenever it is visible.
        hall.warningWindow = Make<UISimpleWindowAnimator>("WarningWindow", canvas.transform, false);
        Panels.Add(hall.warningWindow.gameObject);
        // The canvas is the scene's only root object, so wiring it covers the whole scene.
        Wire(new[] { canvas });
    }
}
