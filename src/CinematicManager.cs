/*
 * Plays full-screen cutscene prefabs in response to match-simulation events and hides each switch
 * behind a black fade. Each Play method records the scene kind in currentMode and starts
 * FadeToCinematic. That coroutine fades to black unless the screen is already black, announces the
 * scene, swaps the player camera for a new prefab chosen by mode and index, then fades back. When
 * the simulation signals a finished scene, FadeFromCinematic fades to black, destroys the prefab,
 * restores the player camera and raises the ended event for the current mode. The _faded flag
 * links these coroutines, so a scene started while the screen is black skips a second fade in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CinematicManager : MonoBehaviour
{
    /// <summary>
    /// Prefab tables indexed by the requested scene's enum value cast to int, so that value must
    /// stay below the matching array's length.
    /// </summary>
    public GameObject[] prefabsOpponentEvents;
    public GameObject[] prefabsTeamEvents;
    public GameObject[] prefabsOpponentGoals;
    public GameObject[] prefabsEntryScenes;
    public GameObject[] prefabsEndScenes;
    public GameObject[] prefabsCounterAttacks;
    public GameObject[] prefabsMatchScenes;
    /// <summary>
    /// The single live cutscene instance: FadeToCinematic replaces it and FadeFromCinematic
    /// destroys and clears it.
    /// </summary>
    private GameObject _currentCinematica;

    public Camera _playerCam;

    public Camera fadeCamera;
    public float fadeSpeed;
    public Image image;
    public GameObject fadeCanvas;

    /// <summary>
    /// True while the fade image is fully black; FadeIn sets it when it finishes and FadeOut clears
    /// it when it finishes.
    /// </summary>
    private bool _faded;

    /// <summary>
    /// Each is raised only from FadeFromCinematic, once the screen is black and the cutscene is
    /// destroyed, and only the one matching the mode that was playing.
    /// </summary>
    public static Action onOpponentEventEnded, onTeamEventEnded, onEntryEventEnded, onEndEventEnded, onCounterEventEnded, onMatchEventEnded, onOpponentGoalEnded;
    public static Action onSceneFaded;
    /// <summary>
    /// Raised with the mode while the screen is black, just before the prefab is spawned.
    /// </summary>
    public static Action<SCENE_MODE> onAnyScenePlayed;

    /// <summary>
    /// Shared by both coroutines: the end path reads it to choose which ended event to raise, so a
    /// Play call made before the previous scene ends changes which event fires.
    /// </summary>
    private SCENE_MODE currentMode;
    void OnEnable()
    {
        // Each enable starts from a not-black state, so the first scene always fades in.
        _faded = false;
        MatchSimulation.onOpponentScene += PlayOpponentCinematic;
        MatchSimulation.onEntryScene += PlayEntryCinematic;
        MatchSimulation.onEndScene += PlayEndCinematic;
        MatchSimulation.onTeamScene += PlayTeamCinematic;
        MatchSimulation.onCounterScene += PlayCounterCinematic;
        MatchSimulation.onMatchScene += PlayMatchCinematic;
        MatchSimulation.onOpponentGoalScene += PlayOpponentGoalCinematic;
        DefaultTutorialStep.onStepShow += TutorialStepShown;
        MatchSimulation.onSceneFinish += EndCinematica;
    }

    void OnDisable()
    {
        MatchSimulation.onOpponentScene -= PlayOpponentCinematic;
        MatchSimulation.onSceneFinish -= EndCinematica;
        MatchSimulation.onEntryScene -= PlayEntryCinematic;
        MatchSimulation.onTeamScene -= PlayTeamCinematic;
        MatchSimulation.onCounterScene -= PlayCounterCinematic;
        MatchSimulation.onMatchScene -= PlayMatchCinematic;
        MatchSimulation.onOpponentGoalScene -= PlayOpponentGoalCinematic;
        DefaultTutorialStep.onStepShow -= TutorialStepShown;
        MatchSimulation.onEndScene -= PlayEndCinematic;
    }

    public void PlayOpponentCinematic(OPPONENT_SCENE scene)
    {
        currentMode = SCENE_MODE.OPPONENT_EVENT;
        StartCoroutine(FadeToCinematic((int)scene));
    }
    void PlayEntryCinematic(ENTRY_SCENE scene)
    {
        currentMode = SCENE_MODE.ENTRY;
        StartCoroutine(FadeToCinematic((int)scene));
    }
    internal void PlayEndCinematic(END_SCENE scene)
    {
        currentMode = SCENE_MODE.END;
        StartCoroutine(FadeToCinematic((int)scene));
    }
    void PlayTeamCinematic(TEAM_SCENE scene)
    {
        currentMode = SCENE_MODE.TEAM_EVENT;
        StartCoroutine(FadeToCinematic((int)scene));
    }
    void PlayCounterCinematic(COUNTER_SCENE scene)
    {
        currentMode = SCENE_MODE.COUNTER;
        StartCoroutine(FadeToCinematic((int)scene));
    }
    void PlayMatchCinematic(MATCH_SCENE scene)
    {
        currentMode = SCENE_MODE.MATCH_EVENT;
        StartCoroutine(FadeToCinematic((int)scene));
    }

    /// <summary>
    /// Opponent goals arrive as TEAM_SCENE values but index prefabsOpponentGoals.
    /// </summary>
    void PlayOpponentGoalCinematic(TEAM_SCENE scene)
    {
        currentMode = SCENE_MODE.OPPONENT_GOAL;
        StartCoroutine(FadeToCinematic((int)scene));
    }

    public void EndCinematica()
    {
        StartCoroutine(FadeFromCinematic());
    }

    IEnumerator FadeToCinematic(int scene)
    {
        // The fade camera and canvas are visible only while a transition runs and are hidden again
        // at its end.
        fadeCamera.enabled = true;
        fadeCanvas.SetActive(true);

        // FadeFromCinematic ends every mode except OPPONENT_EVENT without fading out, so _faded
        // stays true; the next scene reactivates the still-black canvas and spawns at once.
        if (!_faded)
        {
            yield return FadeIn();
        }

        if (onAnyScenePlayed != null)
            onAnyScenePlayed(currentMode);

        // The music setting is stored on a 0–100 scale and converted here; for example, 80 becomes
        // a target volume of 0.8.
        MusicSource.Instance.FadeToVolume(GameManager.Instance.settings.GetMusicVolume() / 100f);
        _playerCam.enabled = false;
        // A passed level's end scene stays behind its end window; a repeated level's first scene replaces it.
        if (_currentCinematica != null)
            Destroy(_currentCinematica);
        // Each of the seven modes set by the Play methods has its own case.
        switch (currentMode)
        {
            case SCENE_MODE.OPPONENT_EVENT:
                _currentCinematica = Instantiate(prefabsOpponentEvents[scene]);

                break;
            case SCENE_MODE.TEAM_EVENT:
                _currentCinematica = Instantiate(prefabsTeamEvents[scene]);
                break;
            case SCENE_MODE.ENTRY:
                _currentCinematica = Instantiate(prefabsEntryScenes[scene]);
                break;
            case SCENE_MODE.END:
                _currentCinematica = Instantiate(prefabsEndScenes[scene]);
                break;
            case SCENE_MODE.COUNTER:
                _currentCinematica = Instantiate(prefabsCounterAttacks[scene]);
                break;
            case SCENE_MODE.MATCH_EVENT:
                _currentCinematica = Instantiate(prefabsMatchScenes[scene]);
                break;
            case SCENE_MODE.OPPONENT_GOAL:
                _currentCinematica = Instantiate(prefabsOpponentGoals[scene]);
                break;
        }

        // The fade back out runs at half the fade-in speed, so the new scene is revealed slowly.
        yield return FadeOut();

        fadeCanvas.SetActive(false);
        fadeCamera.enabled = false;
    }
    IEnumerator FadeFromCinematic()
    {
        fadeCamera.enabled = true;
        fadeCanvas.SetActive(true);

        yield return FadeIn();
        bool fadeOut = false;
        // With no cutscene alive, no event is raised and fadeOut stays false, so the screen is
        // left black.
        if (_currentCinematica != null)
        {
            _playerCam.enabled = true;
            Destroy(_currentCinematica);
            _currentCinematica = null;

            // Only OPPONENT_EVENT fades back out here. MATCH_EVENT and OPPONENT_GOAL never set
            // fadeOut, and every other mode clears it, so those leave the image black for whatever
            // plays next.
            switch (currentMode)
            {
                case SCENE_MODE.OPPONENT_EVENT:
                    fadeOut = true;
                    if (onOpponentEventEnded != null)
                        onOpponentEventEnded();
                    break;
                case SCENE_MODE.TEAM_EVENT:
                    fadeOut = false;
                    if (onTeamEventEnded != null)
                        onTeamEventEnded();
                    break;
                case SCENE_MODE.ENTRY:
                    fadeOut = false;
                    if (onEntryEventEnded != null)
                        onEntryEventEnded();
                    break;
                case SCENE_MODE.END:
                    fadeOut = false;
                    if (onEndEventEnded != null)
                        onEndEventEnded();
                    // The object holding the camera that Camera.main returns is deactivated after
                    // the end listeners have run.
                    Camera.main.gameObject.SetActive(false);
                    break;
                case SCENE_MODE.COUNTER:
                    fadeOut = false;
                    if (onCounterEventEnded != null)
                        onCounterEventEnded();
                    break;
                case SCENE_MODE.MATCH_EVENT:
                    if (onMatchEventEnded != null)
                        onMatchEventEnded();
                    break;
                case SCENE_MODE.OPPONENT_GOAL:
                    if (onOpponentGoalEnded != null)
                        onOpponentGoalEnded();
                    break;
            }
        }

        if (fadeOut)
        {
            yield return FadeOut();
        }
        else
        {
            // A one-frame wait, so both branches yield before the canvas is hidden.
            yield return null;
        }

        fadeCanvas.SetActive(false);
        fadeCamera.enabled = false;
    }

    /// <summary>
    /// Raises the image alpha from 0 to 1 over about 1/fadeSpeed seconds of scaled time; for
    /// example, fadeSpeed 2 takes about half a second. fadeSpeed must be positive and time must be
    /// running, or the loop never reaches 1.
    /// </summary>
    IEnumerator FadeIn()
    {
        float lerp = 0;

        Color initColor = new Color(0, 0, 0, 0);
        Color targetColor = new Color(0, 0, 0, 1);

        do
        {
            lerp += Time.deltaTime * fadeSpeed;
            image.color = Color.Lerp(initColor, targetColor, lerp);
            yield return null;
        } while (lerp < 1);

        // Color.Lerp clamps t, so this only pins the exact final colour.
        image.color = targetColor;
        _faded = true;
    }

    /// <summary>
    /// Lowers the alpha from 1 to 0 at half of fadeSpeed, so fadeSpeed 2 takes about one second;
    /// Color.Lerp clamping makes the last frame fully clear.
    /// </summary>
    IEnumerator FadeOut()
    {
        float lerp = 0;

        Color initColor = new Color(0, 0, 0, 1);
        Color targetColor = new Color(0, 0, 0, 0);

        do
        {
            lerp += Time.deltaTime * (fadeSpeed / 2);
            image.color = Color.Lerp(initColor, targetColor, lerp);
            yield return null;
        } while (lerp < 1);

        _faded = false;
    }

    /// <summary>
    /// Public coroutine that callers start themselves. It fades to black, raises onSceneFaded while
    /// nothing is visible so listeners can reposition objects unseen, then fades back, without
    /// touching the cutscene or the player camera.
    /// </summary>
    public IEnumerator TrainingFade()
    {
        fadeCamera.enabled = true;
        fadeCanvas.SetActive(true);

        yield return FadeIn();
        if (onSceneFaded != null)
            onSceneFaded();
        yield return FadeOut();

        fadeCanvas.SetActive(false);
        fadeCamera.enabled = false;
    }

    /// <summary>
    /// Clears the fade at once when a tutorial step appears; _faded and any fade coroutine still
    /// running are left unchanged.
    /// </summary>
    void TutorialStepShown()
    {
        image.color = new Color(0, 0, 0, 0);
        fadeCamera.enabled = false;
        fadeCanvas.SetActive(false);
    }
}
