/*
 * ScriptableObject asset describing one level. It holds the level's numbering, the points needed
 * for a counter-attack, the scenes and timed events of the match simulation, gold rewards per star
 * count, requirements, and optional tutorial or training data. It is created from the asset menu
 * and read at runtime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData", menuName = "LevelData")]
public class LevelInfo : ScriptableObject
{
    [Tooltip("World of level")]
    public int world;

    [Tooltip("Number of level")]
    public int level;

    [Tooltip("Necessary points to get a counter attack")]
    public int maxPoints;

    [Header("Match Simulation"), Space]
    [Tooltip("Type of Entry Scene to be played")]
    public ENTRY_SCENE entryScene;

    [Tooltip("Type of Ending Scene to be played")]
    public END_SCENE endScene;

    [Tooltip("Minutes in the match simulation where opponent team will shoot and player try to save")]
    public OpponentEvent[] opponentEvents;

    [Tooltip("Minutes in the match simulation where our team will score a goal without any action of the player")]
    public TeamEvent[] teamEvents;

    [Tooltip("Minutes in the match simulation where scenes are going to be played that represents different kind of events")]
    public MatchEvent[] matchEvents;

    [Header("Rewards"), Space]
    [Tooltip("Gold received by 1, 2 or 3 stars")]
    public int gold1Star, gold2Stars, gold3Stars;

    public bool hasBag;

    [Header("Requirements"), Space]
    public int minStars;

    [Header("Scene to be played"), Space]
    public MATCH_TYPE type;

    public bool isTutorial;

    public TutorialData tutorialData;

    public bool isTraining;

    public TrainingData trainingData;


    /// <summary>
    /// Index 0 and 1 map to the one- and two-star rewards; any other value, including negatives or
    /// values above 2, returns the three-star reward.
    /// </summary>
    public int GetGoldReward(int index)
    {
        if (index == 0)
            return gold1Star;
        if (index == 1)
            return gold2Stars;

        return gold3Stars;
    }

    /// <summary>
    /// Returns false at the first match event whose scene value is 0 and that is not an opponent
    /// goal; with no match events it returns true.
    /// </summary>
    public bool EsTitular()
    {
        for (int i = 0; i < matchEvents.Length; i++)
        {
            if ((int)matchEvents[i].scene == 0 && !matchEvents[i].isOpponentGoal)
                return false;
        }

        return true;
    }
}
