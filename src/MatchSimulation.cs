/*
 * Runs a match as a queue of team goals, opponent shots and match scenes sorted by minute, playing
 * each through a cinematic and advancing when that cinematic reports its end. StartSimulation
 * resets the score and plays the entry scene. After that, ContinueSimulation peeks the next event
 * and calls its PlayEvent, whose static onPlayScene handler here sets the minute and raises a
 * scene event, or ends the event at once when there is no scene or no listener. Team and match end
 * handlers dequeue the event, score and continue. Opponent shots instead hand over to the level
 * manager and come back through ResolveResult, and they are kept for replay when a goal leaves the
 * match unwinnable. An empty queue finishes the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchSimulation : MonoBehaviour
{
    /// <summary>
    /// Scene requests for whatever plays cinematics. Except for the end scene, a request with no
    /// listener calls its end handler straight away.
    /// </summary>
    public static Action<OPPONENT_SCENE> onOpponentScene;
    public static Action<ENTRY_SCENE> onEntryScene;
    public static Action<END_SCENE> onEndScene;
    public static Action<TEAM_SCENE> onTeamScene;
    public static Action<COUNTER_SCENE> onCounterScene;
    public static Action<MATCH_SCENE> onMatchScene;
    public static Action<TEAM_SCENE> onOpponentGoalScene;

    /// <summary>
    /// Raised from CinematicAnimationFinished when the game is not paused and the level is not yet
    /// passed.
    /// </summary>
    public static Action onSceneFinish;
    public static Action onDecisiveShoot;
    public static Action onEnemyGoal;
    /// <summary>
    /// An instance event, unlike the static ones. It gets team goals, then opponent goals, after
    /// the end scene has been started.
    /// </summary>
    public Action<int, int> onMatchFinished;

    /// <summary>
    /// While set, a left click in Update counts as finishing the current cinematic.
    /// </summary>
    bool _cinematicPlaying;
    /// <summary>
    /// Set when a goal from an opponent shot leaves the team unable to catch up even in the best
    /// case. While set, SelectNextEvent replays _lastEvent instead of peeking the queue.
    /// </summary>
    bool _shouldReplayLastEvent;

    int currentMinute;
    float lastMinuteTime;
    int teamGoals;
    int opponentGoals;
    int currentLevel;
    int currentWorld;
    int _goodSaves, _perfectSaves;

    Queue<IEvent> _matchEvents;
    /// <summary>
    /// The last peeked event. Team and match events stay at the queue head until their end handler
    /// dequeues them, while an opponent shot is dequeued before its shot is played.
    /// </summary>
    IEvent _lastEvent;

    public LevelManager levelManager;
    public LevelUIController levelUI;

    ENTRY_SCENE _entryScene;
    END_SCENE _endScene;

    private void OnEnable()
    {
        _shouldReplayLastEvent = false;

        ShootManager.onSimulationEnd += ResolveResult;

        CinematicManager.onOpponentEventEnded += OpponentCinematicEnded;
        CinematicManager.onTeamEventEnded += TeamCinematicEnded;
        CinematicManager.onEntryEventEnded += EntryCinematicEnded;
        CinematicManager.onEndEventEnded += EndCinematicEnded;
        CinematicManager.onCounterEventEnded += CounterCinematicEnded;
        CinematicManager.onMatchEventEnded += MatchCinematicEnded;
        CinematicManager.onOpponentGoalEnded += OpponentGoalEnded;

        OpponentEvent.onPlayScene += PlayNextOpponentEvent;
        TeamEvent.onPlayScene += PlayNextTeamEvent;
        MatchEvent.onPlayScene += PlayNextMatchScene;
    }

    private void OnDisable()
    {
        ShootManager.onSimulationEnd -= ResolveResult;

        CinematicManager.onOpponentEventEnded -= OpponentCinematicEnded;
        CinematicManager.onTeamEventEnded -= TeamCinematicEnded;
        CinematicManager.onEntryEventEnded -= EntryCinematicEnded;
        CinematicManager.onEndEventEnded -= EndCinematicEnded;
        CinematicManager.onCounterEventEnded -= CounterCinematicEnded;
        CinematicManager.onMatchEventEnded -= MatchCinematicEnded;
        CinematicManager.onOpponentGoalEnded -= OpponentGoalEnded;

        OpponentEvent.onPlayScene -= PlayNextOpponentEvent;
        TeamEvent.onPlayScene -= PlayNextTeamEvent;
        MatchEvent.onPlayScene -= PlayNextMatchScene;
    }

    internal void SetEntryScene(ENTRY_SCENE scene)
    {
        _entryScene = scene;
    }

    internal void SetEndScene(END_SCENE scene)
    {
        _endScene = scene;
    }

    internal void SetMatchEvents(TeamEvent[] team, OpponentEvent[] opponent, MatchEvent[] match)
    {
        // Rebuilds the queue from scratch, so calling this again discards any unplayed events.
        _matchEvents = new Queue<IEvent>();

        int teamCount = team.Length;
        int opponentCount = opponent.Length;
        int matchCount = match.Length;
        IEvent[] result = new IEvent[teamCount + matchCount + opponentCount];

        int i = 0;
        for (int x = 0; x < teamCount; x++)
        {
            result[i] = team[x];
            i++;
        }
        for (int x = 0; x < opponentCount; x++)
        {
            result[i] = opponent[x];
            i++;
        }

        for (int x = 0; x < matchCount; x++)
        {
            result[i] = match[x];
            i++;
        }

        // Array.Sort is not stable, so events that share a minute may play in any order among
        // themselves.
        Array.Sort(result, (IEvent x, IEvent y) =>
        {
            return x.Minute.CompareTo(y.Minute);
        });

        foreach (IEvent r in result)
        {
            _matchEvents.Enqueue(r);
        }


        // Clears replay state so that a new event list starts from its first event.
        _shouldReplayLastEvent = false;
        _lastEvent = null;
    }

    public void StartSimulation()
    {
        // Resets counters and score. Matches show minute and score, training shows its own result,
        // and then the entry scene starts the flow.
        _perfectSaves = _goodSaves = 0;
        currentMinute = 0;
        lastMinuteTime = Time.time;
        teamGoals = opponentGoals = 0;

        if (!LevelManager.IsTraining())
        {
            levelUI.UpdateMatchMinute(currentMinute);
            levelUI.UpdateMatchResult();
        }
        else
        {
            levelUI.UpdateTrainingResult();
        }

        PlayEntryScene();
    }

    void ResolveResult()
    {
        // Runs when a shot ends. Good and perfect count as saves; any other result in a match
        // counts as an opponent goal and plays it, and in training it changes nothing here.
        PARADA lastParada = PointsManager.GetLastParada();
        switch (lastParada)
        {
           case PARADA.GOOD:
                _goodSaves++;
                break;
            case PARADA.PERFECT: 
                _perfectSaves++;
                break;
            default:
                if(!LevelManager.IsTraining())
                {
                    OpponentTeamScored();
                    levelManager.PlayOpponentGoal();
                }
                
                break;
        }
    }

    void MyTeamScored()
    {
        teamGoals++;
        levelUI.UpdateMatchResult();
    }

    void OpponentTeamScored()
    {
        opponentGoals++;
        levelUI.UpdateMatchResult();
        // Only a goal from an opponent shot can mark the match lost. A scripted goal, whose
        // _lastEvent is a match event, never does.
        if (_lastEvent.GetEventMode() == SCENE_MODE.OPPONENT_EVENT)
            DetermineMatchLost();
    }

    internal void ReplayLastEvent()
    {
        // Takes back the goal counted for the failed shot. With the replay flag still set,
        // ContinueSimulation plays the same shot again.
        opponentGoals--;
        levelUI.UpdateMatchResult();
        ContinueSimulation();
    }

    internal void ForceEndSimulation()
    {
        FinishSimulation();
    }

    void DetermineMatchLost()
    {
        // The team's best case is current goals, plus every queued team goal, plus the counters
        // the level manager expects from the queued opponent shots. The opponent's best case adds
        // only scripted goals. For example, 1 + 1 + 0 against 2 + 1 is 2 < 3, so the shot is set
        // up for replay.
        int myOptimisticResult = teamGoals + GetTeamGoalsLeft() + GetPossibleCounters(false);
        int theirOptimisticResult = opponentGoals + GetOpponentGoalsLeft();

        Debug.Log("Optimistic result: " + myOptimisticResult + " - " + theirOptimisticResult);
        if (myOptimisticResult < theirOptimisticResult)
        {
            Debug.Log("YOU DIED");
            _shouldReplayLastEvent = true;
        }
    }

    internal bool IsNextShootDecisive()
    {
        // Called while the coming shot is still queued. It assumes that shot becomes a goal, so it
        // adds one to the opponent and removes the shot from those that could feed counters. True
        // means conceding would leave the team behind even in the best case.
        int myOptimisticResult = teamGoals + GetTeamGoalsLeft() + GetPossibleCounters(true);
        int theirOptimisticResult = opponentGoals + 1 + GetOpponentGoalsLeft();

        Debug.Log("All good saves result (opponentGoal): " + myOptimisticResult + " - " + theirOptimisticResult);
        return myOptimisticResult < theirOptimisticResult;
    }
    
    int GetPossibleCounters(bool predict)
    {
        int opponentShootsLeft = GetOpponentShootsLeft();
        // predict removes one shot, but never goes below zero.
        if (predict && opponentShootsLeft > 0)
            opponentShootsLeft--;

        return levelManager.GetSavesPerCounter(false, opponentShootsLeft);
    }

    int GetOpponentShootsLeft()
    {
        int shoots = 0;
        foreach (IEvent ev in _matchEvents)
        {
            if (ev.GetEventMode() == SCENE_MODE.OPPONENT_EVENT)
                shoots++;
        }

        return shoots;
    }

    int GetTeamGoalsLeft()
    {
        int goals = 0;
        foreach (IEvent ev in _matchEvents)
        {
            if (ev.GetEventMode() == SCENE_MODE.TEAM_EVENT)
                goals++;
        }

        return goals;
    }

    int GetOpponentGoalsLeft()
    {
        int goals = 0;
        foreach (IEvent ev in _matchEvents)
        {
            if (ev.GetEventMode() == SCENE_MODE.OPPONENT_GOAL)
                goals++;
        }

        return goals;
    }

    public void ContinueSimulation()
    {
        levelUI.UpdateMatchMinute(currentMinute);
        levelUI.UpdateMatchResult();
        SelectNextEvent();
    }

    void FinishSimulation()
    {
        // Random.Range with ints excludes the upper bound, so the shown minute is 91 to 95.
        levelUI.UpdateMatchMinute(90 + UnityEngine.Random.Range(1, 6));

        // A draw counts as a win.
        if (opponentGoals > teamGoals)
            _endScene = END_SCENE.MATCH_LOSE;
        else
            _endScene = END_SCENE.MATCH_WIN;

        PlayEndScene();

        // The played count and the gold recap run right after the end scene is started, not when
        // it finishes.
        SceneLoader.Instance.AddLevelPlayed();
        levelUI.CalculateGoldPerformanceRecap();

        if (onMatchFinished != null)
            onMatchFinished(teamGoals, opponentGoals);
        levelUI.ShowEndLevelScreen();
    }

    public void CinematicAnimationFinished()
    {
        // Clicks or animation events while paused are ignored, and the cinematic keeps playing.
        if (!SlowMotionController.Instance.IsGamePaused()) 
        {
            _cinematicPlaying = false;
            if(!levelManager.HasUserPassedlevel() && onSceneFinish != null)
                onSceneFinish();
        }
   }

    void OpponentCinematicEnded()
    {
        _cinematicPlaying = false;

        // Normal path: announce a decisive shot if there is one, set up the shot, then dequeue the
        // event. The match resumes only after the shot result.
        if(!_shouldReplayLastEvent)
        {
            if(IsNextShootDecisive() && onDecisiveShoot != null) onDecisiveShoot();
            
            levelManager.PrepareNextShoot();
            _matchEvents.Dequeue();
        }
        else
        {
            // Replay path: the shot was already dequeued on its first play, so only the flag is
            // cleared before the same shot is set up again.
            _shouldReplayLastEvent = false;
            levelManager.PrepareNextShoot();
        }
        
    }

    void TeamCinematicEnded()
    {
        _cinematicPlaying = false;
        // Scores before dequeueing; the next event is then chosen immediately.
        MyTeamScored();
        _matchEvents.Dequeue();
        ContinueSimulation();
    }

    void MatchCinematicEnded()
    {
        _cinematicPlaying = false;
        _matchEvents.Dequeue();
        ContinueSimulation();
    }

    void OpponentGoalEnded()
    {
        _cinematicPlaying = false;
        _matchEvents.Dequeue();
        OpponentTeamScored();
        ContinueSimulation();
    }

    void EntryCinematicEnded()
    {
        _cinematicPlaying = false;
        // Training skips the event queue and starts the level manager's training mode.
        if(!LevelManager.IsTraining())
            ContinueSimulation();
        else
        {
            levelManager.StartTraining();
        }
        
    }

    void EndCinematicEnded()
    {
        _cinematicPlaying = false;
        // Loads the scene named Home, or a different named scene in arcade mode.
        if(!GameManager.Instance.IsArcadeMode())
            SceneLoader.Instance.LoadScene("Home");
        else
            SceneLoader.Instance.LoadScene("Intenneh");
    }

    void CounterCinematicEnded()
    {
        _cinematicPlaying = false;
        // A counter-attack empties the motivation bar and scores a team goal. The queue is
        // untouched, since counters are not queued events.
        levelManager.pointsManager.EmptyBarra();
        MyTeamScored();
        ContinueSimulation();
    }

    internal int GetTeamGoals()
    {
        return teamGoals;
    }

    internal int GetOpponentGoals()
    {
        return opponentGoals;
    }

    internal int GetGoodSaves()
    {
        return _goodSaves;
    }

    internal int GetPerfectSaves()
    {
        return _perfectSaves;
    }

    internal bool ShouldLastEventBeReplayed()
    {
        return _shouldReplayLastEvent;
    }

    internal SCENE_MODE GetLastEventMode()
    {
        return _lastEvent.GetEventMode();
    }

    void SelectNextEvent()
    {
        if(!_shouldReplayLastEvent)
        {
            if (_matchEvents.Count > 0)
            {
                _shouldReplayLastEvent = false;
                // Peek, not Dequeue: the end handlers remove the event, so a team or match event
                // stays queued while it plays.
                _lastEvent = _matchEvents.Peek();
                _lastEvent.PlayEvent();
            }
            else
            {
                FinishSimulation();
            }
        }
        else
        {
            _lastEvent.PlayEvent();
        }
        
    }
    
    void PlayNextTeamEvent(TeamEvent te)
    {
        _cinematicPlaying = true;

        // The minute jumps to the event's own minute; time advances by events, not by a clock.
        currentMinute = te.Minute;
        levelUI.UpdateMatchMinute(currentMinute);

        if (te.scene != TEAM_SCENE.NONE)
        {
            if (onTeamScene != null)
                onTeamScene(te.scene);
            else
                TeamCinematicEnded();
        }
        else
        {
            TeamCinematicEnded();
        }
    }

    void PlayNextOpponentEvent(OpponentEvent oe)
    {
        _cinematicPlaying = true;

        currentMinute = oe.Minute;
        levelUI.UpdateMatchMinute(currentMinute);

        if (oe.scene != OPPONENT_SCENE.NONE)
        {
            if (onOpponentScene != null)
                onOpponentScene(oe.scene);
            else
                OpponentCinematicEnded();
        }
        else
        {
            OpponentCinematicEnded();
        }
    }

    void PlayEntryScene()
    {
        _cinematicPlaying = true;

        if(_entryScene != ENTRY_SCENE.NONE)
        {
            if (onEntryScene != null)
                onEntryScene(_entryScene);
            else
                EntryCinematicEnded();
        }
        else
        {
            EntryCinematicEnded();
        }
    }

    void PlayNextMatchScene(MatchEvent me)
    {
        _cinematicPlaying = true;

        currentMinute = me.Minute;
        levelUI.UpdateMatchMinute(currentMinute);

        // The opponent-goal flag takes priority over any scene set on the same event.
        if(me.isOpponentGoal)
        {
            if(onOpponentGoalScene != null)
                onOpponentGoalScene(me.opponentGoal);
            else
                OpponentGoalEnded();
        }
        else if (me.scene != MATCH_SCENE.NONE)
        {
            if(onMatchScene != null)
                onMatchScene(me.scene);
            else
                MatchCinematicEnded();
        }
        else
        {
            MatchCinematicEnded();
        }
    }

    void PlayEndScene()
    {
        levelManager.shootManager.HideBall();
        _cinematicPlaying = true;

        if (_endScene != END_SCENE.NONE)
        {
            if (onEndScene != null)
                onEndScene(_endScene);
        }
        else
        {
            EndCinematicEnded();
        }
    }

    internal void PlayCounterAnimatic()
    {
        _cinematicPlaying = true;
        // Casts a random int from 0 to 4 to a counter scene. If that value equals NONE, the
        // cinematic is skipped and the goal scores at once.
        COUNTER_SCENE counterScene = (COUNTER_SCENE)UnityEngine.Random.Range(0, 5);

        if (counterScene != COUNTER_SCENE.NONE)
        {
            if (onCounterScene != null)
                onCounterScene(counterScene);
            else
                CounterCinematicEnded();
        }
        else
        {
            CounterCinematicEnded();
        }
    }

    private void Update()
    {
        // A left click during a cinematic ends it through the same path as the animation event.
        if (_cinematicPlaying && Input.GetMouseButtonDown(0))
            CinematicAnimationFinished();
    }

    public static void CallEndAnimationEvent()
    {
        // Static entry point for animation events. It finds the object named MatchSimulation on
        // every call and forwards to its component.
        GameObject.Find("MatchSimulation").GetComponent<MatchSimulation>().CinematicAnimationFinished();
    }
}
