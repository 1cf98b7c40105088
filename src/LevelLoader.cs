/*
 * Loads a scene by name asynchronously behind a loading screen whose bar follows progress, keeping
 * this object alive across the switch so the coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public GameObject LoadingScreen;
    public Image LoadingBar;
    public bool LoadDone;
    
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadMyLevel( string levelname )
    {
        StartCoroutine( LevelCoroutine( levelname ) );
    }

    IEnumerator LevelCoroutine( string loadthislevel )
    {
        Time.timeScale = 1f;
        LoadingScreen.SetActive(true);
        var async = SceneManager.LoadSceneAsync( loadthislevel );
        while (!async.isDone)
        {
            // Unity reports progress only up to 0.9 before activating the scene, so dividing by
            // 0.9 fills the bar fully; 0.45 shows half.
            LoadingBar.fillAmount = async.progress / 0.9f;
            yield return null;
        }
        if (async.isDone)
        {
            LoadingScreen.SetActive(false);
        }
        // Nothing here sets this back to false, so it stays true after the first finished load.
        LoadDone = true;
    }
}
