/*
 * A debug panel kept as a single instance across scene loads: it cycles the first material of the
 * renderer on the GoalKeeper_Prop_NewSoccerField object through testMaterials, toggles the FPS
 * counter and button panel, and calls cheat actions on player and level state. Awake sets up the
 * singleton and its scene-load hook, and each load rebinds or clears the renderer that the public
 * methods depend on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugHelper : MonoBehaviour
{
    public Material[] testMaterials;
    public Text shaderName;
    public MeshRenderer cespedRenderer;
    public GameObject mainGameCamera;
    public Transform classicCameraPosition;
    public Transform cenitalCameraPosition;

    private int _grassMode = 0;
    private bool _cameraMode = false;


    public GameObject fpsCounter;
    public GameObject buttons;
    public GameObject shaderNameText;
    private bool _debugActivated = false;

    Scene currentScene;

    private static DebugHelper instance;
    public static DebugHelper Instance

    {
        get { return instance; }
        set { instance = value; }
    }

    private void Awake()
    {
        // Only the first instance persists and subscribes to sceneLoaded, so OnSceneLoaded runs
        // once per load; later copies destroy themselves.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
            Destroy(this.gameObject);


    }



    void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        currentScene = scene;

        if (GameObject.Find("GoalKeeper_Prop_NewSoccerField") != null)
        {
            _grassMode = 0;
            _cameraMode = true;
            cespedRenderer = GameObject.Find("GoalKeeper_Prop_NewSoccerField").GetComponent<MeshRenderer>();
            ChangeGrass();
        }
        else
        {
            // Clearing both references makes ChangeGrassMaterial and ChangeCameraPosition do
            // nothing in scenes without that object.
            cespedRenderer = null;
            mainGameCamera = null;
        }
    }

    void ChangeGrass()
    {
        // The materials getter returns a copy of the array, so it must be assigned back for the
        // swap to show.
        Material[] mats = cespedRenderer.materials;
        mats[0] = testMaterials[_grassMode];
        shaderName.text = testMaterials[_grassMode].shader.name;

        cespedRenderer.materials = mats;
    }

    public void ChangeGrassMaterial()
    {

        if (cespedRenderer != null)
        {
            _grassMode++;
            // With three materials the index runs 1, 2, 0; an empty list would divide by zero.
            _grassMode = _grassMode % testMaterials.Length;
            ChangeGrass();
        }
    }

    public void ChangeCameraPosition()
    {
        if (mainGameCamera != null)
        {

            _cameraMode = !_cameraMode;
        }
    }


    //whether to show the camera and simbmitting functionality buttons
    public void SwitchDebug()
    {
        _debugActivated = !_debugActivated;

        // The FPS counter stays hidden in the Home scene even with debug on.
        if (currentScene.name != "Home")
        {
            fpsCounter.SetActive(_debugActivated);
        }
        else
        {
            fpsCounter.SetActive(false);
        }

        buttons.SetActive(_debugActivated);
    }

    //~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~

    public void AddEnergy()
    {
        GameManager.Instance.player.GetEnergy().SetEnergy(30,10);
    }

    public void UseQuesito()
    {
        GameObject.Find("LevelManager").GetComponent<LevelManager>().useQuesito = true;
    }

    public void UnlockEverything()
    {
        GameManager.Instance.player.UnlockEverything();
        GameManager.Instance.player.GetUnlockedEquipations().UnlockEverything();
        GameObject.Find("PanelMundos").GetComponent<WorldUIController>().ActualizarInfo();
    }

}
