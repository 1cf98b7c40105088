/*
 * Puts a localized string into the legacy UI Text on this object, or into a TextMeshProUGUI if
 * there is no Text. The text the component holds at Awake is used as the lookup key. It localizes
 * on enable and again on every Settings.onLocalizationUpdate. If Localization is not initialized
 * yet, a coroutine waits for it and then retries.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AutoLocalizingText : MonoBehaviour
{
    /// <summary>
    /// The key is captured only once, so later calls still look up the key and not the translated
    /// text already written into the component.
    /// </summary>
    string startingKey;
    Text thisText;
    TextMeshProUGUI proText;

    void Awake()
    {
        thisText = GetComponent<Text>();
        // Text wins: if both components exist, the TextMeshProUGUI is never touched.
        if (thisText == null)
        {
            proText = GetComponent<TextMeshProUGUI>();
        }

        if (thisText != null)
            startingKey = thisText.text;
        else
            startingKey = proText.text;
    }

    private void OnEnable()
    {
        Localize();
        Settings.onLocalizationUpdate += Localize;
    }

    private void OnDisable()
    {
        Settings.onLocalizationUpdate -= Localize;
    }

    public void Localize()
    {
        string codeForLanguage;

        if (GameManager.Instance != null)
        {
            codeForLanguage = GameManager.Instance.GameLanguage;
        }
        else
        {
            // Without a GameManager, the enum name of the system language (for example "Spanish")
            // is passed as the language code.
            codeForLanguage = Application.systemLanguage.ToString();
        }

        if (Localization.IsInitialized())
        {
            if (thisText != null)
            {
                thisText.text = Localization.GetString(codeForLanguage, startingKey);
            }
            else
            {
                proText.text = Localization.GetString(codeForLanguage, startingKey);
            }
        }
        else
        {
            StartCoroutine(WaitForInitialization());
        }
    }

    IEnumerator WaitForInitialization()
    {
        // WaitUntil checks the predicate once per frame, so the retry happens on the first frame
        // where initialization reports true.
        yield return new WaitUntil(Localization.IsInitialized);

        Localize();
    }
}
