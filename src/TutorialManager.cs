/*
 * Holds the in-match tutorial: SetTutorial turns TutorialData entries into step objects by type
 * and subscribes each to its events, while the manager relays screen taps and continue requests to
 * them through static actions. Instance points at the enabled manager and is null while it is
 * disabled; disabling also raises onTutorialDisabled so steps can drop their events.
 * IsPerfectTimingTutorial lets other code ask whether a perfect-save step is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    bool isTutorial;
    public static TutorialManager Instance;
    public TutorialData data;
    ITutorialStep[] steps;
    public static System.Action onContinueTutorial;
    public static System.Action onUserTappedScreen;
    public static System.Action onTutorialDisabled;
    public float timeToWait;

    private void Awake()
    {
        // Set here, so any value given in the Inspector is replaced by 1.5.
        timeToWait = 1.5f;
        isTutorial = false;
        Instance = this;
    }

    public void SetTutorial(TutorialData data)
    {
        // Only a manager that already has steps needs to drop them; on the first call steps is
        // still null.
        if (steps != null && data != this.data)
        {
            // The steps of the other data drop their events and are built again from this data.
            onTutorialDisabled?.Invoke();
            steps = null;
        }
        this.data = data;
        isTutorial = true;
        CreateTutorialSteps();
    }

    /// <summary>
    /// Steps are built on the first call and when SetTutorial is given other data. Later calls with
    /// the same data reset activations on the existing steps.
    /// </summary>
    private void CreateTutorialSteps()
    {
        if(steps == null)
        {
            steps = new ITutorialStep[data.steps.Length];
            for (int i = 0; i < data.steps.Length; i++)
            {
                switch((data.steps[i].type))
                {
                    case TutorialType.PERFECT_SAVE:
                        steps[i] = new PerfectTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_ENTRY_SCENE:
                        steps[i] = new EntryTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_OPPONENT_SHOOT:
                        steps[i] = new OpponentShootTutorialStep(data.steps[i]);
                    break;
                    // ON_FAIL_SAVE and unknown types leave a null entry, which every loop here
                    // skips.
                    case TutorialType.ON_FAIL_SAVE:
                    break;
                    case TutorialType.ON_POINTS_FILLING:
                        steps[i] = new PointsTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_COMPLETE_POINTS:
                        steps[i] = new CounterTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.SHOW_GRID:          
                        steps[i] = new GridTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_PERFECT_SCORE:
                        steps[i] = new PerfectScoreTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_COMPLETE_TRAINING:
                        steps[i] = new CompleteTrainingTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_POWERUP_MATCH:
                        steps[i] = new PowerUpsMatchTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_ENEMY_GOAL:
                        steps[i] = new EnemyGoalTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_CHANGE_SCENE:
                        steps[i] = new ChangeTutorialStep(data.steps[i]);
                    break;
                    case TutorialType.ON_MATCH_EVENT:
                    steps[i] = new MatchEventTutorialStep(data.steps[i]);
                    break;
                    default:
                    break;
                }
            if(steps[i] != null){
                steps[i].SubscribeToEvents();
                }
            }
        }else
        {
            // Same data, so data.steps.Length matches the steps array built earlier.
            for (int i=0; i<data.steps.Length; i++)
            {
                if (steps[i] != null)
                {
                    steps[i].ResetActivations();
                }
            }
        }
    }

    private void OnEnable() {
        Instance = this;
    }

    private void OnDisable() {
        // Clearing isTutorial stops tap relaying; Instance stays null until the next OnEnable, so
        // callers must check it.
        isTutorial = false;
        Instance = null;
        if(onTutorialDisabled!=null){
            onTutorialDisabled();
        }
    }

    void Update()
    {
        if (isTutorial)
        {
            // Fires on release of the primary button, once per release, only while the tutorial
            // flag is set.
            if (Input.GetMouseButtonUp(0))
            {
                if (onUserTappedScreen != null)
                {
                    onUserTappedScreen();
                }
            }
        }
    }

    /// <summary>
    /// Broadcasts to every subscribed step; nothing happens if none is subscribed.
    /// </summary>
    public void ContinueTutorial()
    {
        if (onContinueTutorial != null)
        {
            onContinueTutorial();
        }
    }

    /// <summary>
    /// Sets the flag without building steps, so taps are relayed even if SetTutorial was never
    /// called.
    /// </summary>
    internal void Activate()
    {
        isTutorial = true;
    }

    internal bool IsTutorial()
    {
        return isTutorial;
    }

    internal bool IsPerfectTimingTutorial()
    {
        // True when any non-null PERFECT_SAVE step reports active; false when no steps exist.
        bool ret=false;
        if(steps!=null){ 
            foreach(ITutorialStep step in steps){
                if(step != null && step.GetStepType()==TutorialType.PERFECT_SAVE){
                    if(step.IsActive()){ 
                        return true;
                    }
                }
            }
        }

        return ret;
    }
}
