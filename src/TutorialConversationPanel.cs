using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The speech panel of a level tutorial step (the step's prefabToInstantiate). Its button moves the
// tutorial on, as a tap on the screen does.
public class TutorialConversationPanel : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Button continueButton;

    private void Awake()
    {
        continueButton.onClick.AddListener(ContinueTutorial);
    }

    public void SetText(string localizationKey)
    {
        text.text = Localization.GetString(GameManager.Instance.GameLanguage, localizationKey);
    }

    public void ContinueTutorial()
    {
        TutorialManager.Instance.ContinueTutorial();
    }

    public void DestroyPanel()
    {
        Destroy(gameObject);
    }
}
