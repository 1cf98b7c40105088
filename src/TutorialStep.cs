using System;
using UnityEngine;

// One step of a TutorialData asset.
[Serializable]
public class TutorialStep
{
    public TutorialType type;
    // Panel shown under "TutorialCanvas"; it carries a TutorialConversationPanel.
    public GameObject prefabToInstantiate;
    public string localizationKey;
    // Shows again every time its moment comes, never ending.
    public bool alwaysActive;
    // Times the step shows before it ends.
    public int maxActivations;
}
