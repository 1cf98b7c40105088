/*
 * Hall buttons: one checks the internet connection before loading the initial game scene, and the
 * other starts arcade mode on level 0 with a chosen difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallController : MonoBehaviour
{
    bool connecting;

    public UISimpleWindowAnimator warningWindow;

    public void TryToConnect()
    {
        // The connecting flag ignores repeat taps while a check runs; it is reset only on failure,
        // since success loads another scene.
        if (!connecting)
        {
            connecting = true;
            SceneLoader.Instance.ShowLoadingScreen(true);
            StartCoroutine(Utils.CheckInternetConnection(() =>
            {
                SceneLoader.Instance.LoadScene("GameInit");
            }, () =>
            {
                SceneLoader.Instance.HideLoadingScreen();
                connecting = false;
                warningWindow.PlayOpening();
            }));
        }
    }
    public void PlayArcadeMode(int diff)
    {
        GameManager.Instance.SetArcadeMode(true);
        GameManager.Instance.currentLevel = 0;
        TrainingData trainingData = GameManager.Instance.levelData[0].trainingData;
        // The int from the button is cast to DIFFICULTY and set on level 0's training data before
        // the scene loads.
        trainingData.difficulty = (DIFFICULTY)diff;
        SceneLoader.Instance.LoadScene("GameplayDayTraining");
    }
}
