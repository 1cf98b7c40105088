/*
 * Runs the home-screen tutorial sequences, picking one in Start from the first locked level: level
 * 1 gets the first-session walk-through, and level 2 gets the bag tutorial when GetBags(0) is
 * above zero or the power-up tutorial otherwise. Each sequence instantiates a prompt prefab under
 * a panel, waits until DoNextStep sets the static flag, clears it and shows the next prompt. The
 * statics are reset in Start because they outlive the scene, and currentTutorial (0 none, 1 first
 * session, 2 bag, 3 power-up) is exposed through GetCurrentTutorial. A separate locker-room
 * walk-through advances through the instance NextStep.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HomeTutorialManager : MonoBehaviour
{
    public Transform dailyRewardsPanel, mundosPanel, nivelesPanel, levelDetailsPanel, abrirBolsaPanel, vestuarioCanvas;
    public GameObject dailyRewardsTutorialPrefab, mundosTutorialPrefab, nivelesTutorialPrefab,
                      jugarNivelPrefab, primeraBolsaPrefab, abrirBolsaTutorialPrefab,
                      abrirVestuarioPrefab, equipGearPrefab, saveGearPrefab,
                      powerUpsTutorialPrefab, puntosParadaPrefab,tutorialVestuario;

    public Image[] pasos;
    public TextMeshProUGUI bocadillo;
    public string[] stringPasos;

    /// <summary>
    /// Static so that the static DoNextStep, called by the tutorial prompts, can advance whichever
    /// sequence is waiting.
    /// </summary>
    private static bool _nextStep,showingVestuarioInfo;
    private static byte currentTutorial;
    private bool nextStep;

    void Start()
    {
        currentTutorial = 0;
        _nextStep = false;
        showingVestuarioInfo = false;
        if (GameManager.Instance.player.GetFirstLockedLevel() == 1)
        {
            currentTutorial = 1;
            StartCoroutine(FirstSessionTutorial());
        }

        if (GameManager.Instance.player.GetFirstLockedLevel() == 2)
        {

            // Both branches choose only by bag count: a bag to open gives tutorial 2, none gives
            // tutorial 3.
            if(GameManager.Instance.GetUserPassedLevel())
            {
                if(GameManager.Instance.player.GetInventory().GetBags(0) > 0)
                {
                    Debug.Log("Primera bolsa");
                    currentTutorial = 2;
                    StartCoroutine(OpenBagTutorial());
                }
                else
                {
                    currentTutorial = 3;
                    StartCoroutine(UsePowerUpTutorial());
                }
            }
            else if(GameManager.Instance.player.GetInventory().GetBags(0) > 0)
            {
                Debug.Log("Tiene bolsa que abrir");
                currentTutorial = 2;
                StartCoroutine(OpenBagTutorial());
            }
            else
            {
                currentTutorial = 3;
                StartCoroutine(UsePowerUpTutorial());
            }

        }
    }

    IEnumerator FirstSessionTutorial()
    {

        Debug.Log("Primera sesion");
        // The daily-reward prompt is skipped once the reward has been taken.
        if (!GameManager.Instance.player.GetGotDailyReward())
        {
            Instantiate(dailyRewardsTutorialPrefab, dailyRewardsPanel);
            yield return new WaitUntil(() => _nextStep);

        }
        // Cleared even when the reward step was skipped, so an earlier DoNextStep cannot skip the
        // worlds prompt.
        _nextStep = false;

        Instantiate(mundosTutorialPrefab, mundosPanel);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(nivelesTutorialPrefab, nivelesPanel);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(jugarNivelPrefab, levelDetailsPanel);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;
    }

    IEnumerator OpenBagTutorial()
    {
        Debug.Log("Abrir primera bolsa");
        Instantiate(primeraBolsaPrefab, nivelesPanel);
        
        Debug.Log(_nextStep);
        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(abrirBolsaTutorialPrefab, abrirBolsaPanel);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(abrirVestuarioPrefab, nivelesPanel);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(puntosParadaPrefab, vestuarioCanvas);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(equipGearPrefab, vestuarioCanvas);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;

        Instantiate(saveGearPrefab, vestuarioCanvas);

        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;
        // The bag sequence hands over to the power-up tutorial, so GetShowingVestuarioInfo stops
        // reporting tutorial 2.
        currentTutorial = 3;
        StartCoroutine(UsePowerUpTutorial());
    }

    IEnumerator UsePowerUpTutorial()
    {
        Instantiate(powerUpsTutorialPrefab, levelDetailsPanel);
        
        yield return new WaitUntil(() => _nextStep);

        _nextStep = false;
    }

    public static void DoNextStep()
    {
        _nextStep = true;
    }

    public void NextStep()
    {
        nextStep = true;
    }

    public static byte GetCurrentTutorial()
    {
        return currentTutorial;
    }

    IEnumerator VestuarioInfoTutorial()
    {
        showingVestuarioInfo = true;
        // Cleared first so a NextStep from before the start cannot skip the first step.
        nextStep = false;

        byte aux = 0;
        tutorialVestuario.SetActive(true);
        while (aux < 4)
        {
            // Adding 1 to alpha shows a step's highlight and subtracting 1 hides it again, so each
            // highlight is meant to rest at alpha 0.
            pasos[aux].color += new Color(0, 0, 0, 1);
            bocadillo.text = Localization.GetString(GameManager.Instance.GameLanguage, stringPasos[aux]);
            yield return new WaitUntil(() => nextStep);
            nextStep = false;
            pasos[aux].color -= new Color(0, 0, 0, 1);
            aux++;
        }

        // Steps 4 to 7 are lit together under one bubble text, stringPasos[4], since aux is 4
        // after the first loop.
        for (int i = 4; i < 8; i++)
        {
            pasos[i].color += new Color(0, 0, 0, 1);
        }

        bocadillo.text = Localization.GetString(GameManager.Instance.GameLanguage, stringPasos[aux]);
        yield return new WaitUntil(() => nextStep);
        nextStep = false;

        for (int i = 4; i < 8; i++)
        {
            pasos[i].color -= new Color(0, 0, 0, 1);
        }

        aux = 8;
        while (aux < pasos.Length)
        {
            pasos[aux].color += new Color(0, 0, 0, 1);
            // The text index is three behind the step index: pasos[8] uses stringPasos[5], so
            // stringPasos needs pasos.Length - 3 entries.
            bocadillo.text = Localization.GetString(GameManager.Instance.GameLanguage, stringPasos[aux - 3]);
            yield return new WaitUntil(() => nextStep);
            nextStep = false;
            pasos[aux].color -= new Color(0, 0, 0, 1);
            aux++;
        }


        tutorialVestuario.SetActive(false);
        showingVestuarioInfo = false;
    }

    public void StartVestuarioInfoTutorial()
    {
        StartCoroutine(VestuarioInfoTutorial());
    }

    public static bool GetShowingVestuarioInfo()
    {
        // Also true throughout the bag tutorial.
        return showingVestuarioInfo || currentTutorial == 2;
    }
}
