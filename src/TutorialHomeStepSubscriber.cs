/*
 * Attaches to a home-tutorial prompt and removes it once the user does the action it points at:
 * OnEnable subscribes DestroyObject to the one static event matching tutorialStep, and OnDisable
 * drops it. Removal can first play a fade on each listed animation, then calls
 * HomeTutorialManager.DoNextStep so the waiting sequence shows its next prompt, and destroys the
 * prompt.
 */
using System.Collections;
using UnityEngine;

public class TutorialHomeStepSubscriber : MonoBehaviour
{
    public TutorialHomeStep tutorialStep;
    public Animation[] fadeOutAnims;
    // Set while the fade-out plays, so a second event or tap does not advance the tutorial again;
    // cleared on enable, since deactivating the object stops the fade.
    private bool _fading;

    private void OnEnable()
    {
        _fading = false;
        switch (tutorialStep)
        {
            case TutorialHomeStep.DAILY_REWARD:
                DailyManager.onDailyRewardGiven += DestroyObject;
                break;
            case TutorialHomeStep.WORLD_SELECTION:
                WorldUIController.onWorldSelected += DestroyObject;
                break;
            case TutorialHomeStep.LEVEL_SELECTION:
                LevelSelectUIController.onLevelSelected += DestroyObject;
                break;
            case TutorialHomeStep.OPEN_BAG_PANEL:
                PanelAbrirBolsas.onAbrirPanelBolsasButton += DestroyObject;
                break;
            case TutorialHomeStep.PLAY_LEVEL:
                LevelSelectUIController.onPlayLevel += DestroyObject;
                break;
            case TutorialHomeStep.OPEN_BRONZE_BAG:
                PanelAbrirBolsas.onOpenBag += DestroyObject;
                break;
            case TutorialHomeStep.OPEN_LOCKER_ROOM:
                CanvasGeneralController.onOpenVestuario += DestroyObject;
                break;
            case TutorialHomeStep.EQUIP_GEAR:
                EquiparPortero.onEquipGear += DestroyObject;
                break;
            case TutorialHomeStep.SAVE_GEAR:
                EquiparPortero.OnGuardarEquipacion += DestroyObject;
                break;
            case TutorialHomeStep.ACTIVATE_POWERUP:
                LevelSelectUIController.onActivatePowerUp += DestroyObject;
                break;
            // CLICK_STATS and unlisted steps subscribe to nothing, so only ButtonDestroyObject can
            // remove them.
            case TutorialHomeStep.CLICK_STATS:
                break;
            default:
                break;
        }
    }

    private void OnDisable()
    {
        // Must mirror OnEnable case for case, or a destroyed prompt stays subscribed to a static
        // event.
        switch (tutorialStep)
        {
            case TutorialHomeStep.DAILY_REWARD:
                DailyManager.onDailyRewardGiven -= DestroyObject;
                break;
            case TutorialHomeStep.WORLD_SELECTION:
                WorldUIController.onWorldSelected -= DestroyObject;
                break;
            case TutorialHomeStep.LEVEL_SELECTION:
                LevelSelectUIController.onLevelSelected -= DestroyObject;
                break;
            case TutorialHomeStep.OPEN_BAG_PANEL:
                PanelAbrirBolsas.onAbrirPanelBolsasButton -= DestroyObject;
                break;
            case TutorialHomeStep.PLAY_LEVEL:
                LevelSelectUIController.onPlayLevel -= DestroyObject;
                break;
            case TutorialHomeStep.OPEN_BRONZE_BAG:
                PanelAbrirBolsas.onOpenBag -= DestroyObject;
                break;
            case TutorialHomeStep.OPEN_LOCKER_ROOM:
                CanvasGeneralController.onOpenVestuario -= DestroyObject;
                break;
            case TutorialHomeStep.EQUIP_GEAR:
                EquiparPortero.onEquipGear -= DestroyObject;
                break;
            case TutorialHomeStep.SAVE_GEAR:
                EquiparPortero.OnGuardarEquipacion -= DestroyObject;
                break;
            case TutorialHomeStep.ACTIVATE_POWERUP:
                LevelSelectUIController.onActivatePowerUp -= DestroyObject;
                break;
            default:
                break;
        }
    }

    void DestroyObject()
    {
        if (_fading)
            return;
        // With no fade animations the step advances and the prompt goes at once.
        if(fadeOutAnims.Length > 0)
        {
            _fading = true;
            StartCoroutine(DestroyObjectCR());
        }
        else
        {
            // DoNextStep runs before Destroy; the sequence sees the flag on its next WaitUntil
            // check, and Destroy takes effect at the end of the frame.
            HomeTutorialManager.DoNextStep();
            Destroy(gameObject);
        }
    }

    IEnumerator DestroyObjectCR()
    {
        // Every listed animation plays the same named clip, so each needs a clip by that name.
        for (int i = 0; i < fadeOutAnims.Length; i++)
        {
            fadeOutAnims[i].Play("ClickEnEstadio");
        }

        // Completion is timed by the first animation only; the others are not waited for.
        yield return new WaitWhile(() => fadeOutAnims[0].isPlaying);

        HomeTutorialManager.DoNextStep();
        Destroy(gameObject);
    }

    /// <summary>
    /// For prompts advanced by a button tap rather than an event; it shares the same fade guard.
    /// </summary>
    public void ButtonDestroyObject()
    {
        DestroyObject();
    }
}
