using UnityEngine;

// The tutorial of a level (LevelInfo.tutorialData): TutorialManager builds one step per entry.
[CreateAssetMenu(fileName = "TutorialData", menuName = "TutorialData")]
public class TutorialData : ScriptableObject
{
    public TutorialStep[] steps;
}
