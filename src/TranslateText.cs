/*
 * Fills a TextMeshProUGUI, or else a legacy UI Text, with the Smart Localization value for
 * rootKey, at Start when TranslateAtStart is set. If the key is unknown, no text component exists
 * or the key is empty, the method returns and the current text stays as the placeholder. An empty
 * translation is replaced by "MISSING TRANSLATION FOR" plus the language's English name. For
 * TextMesh Pro, the final text is then passed to MenuElementDecipher and the group font sizes are
 * recalculated.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SmartLocalization;

public class TranslateText : MonoBehaviour
{
    public bool TranslateAtStart = true;
    public string rootKey;

    // Use this for initialization
    void Start()
    {
        if (TranslateAtStart)
            Translate();
    }

    public void Translate()
    {
        TextMeshProUGUI textComponent = GetComponent<TextMeshProUGUI>();
        UnityEngine.UI.Text textUIComponent = GetComponent<UnityEngine.UI.Text>();

        // The key lookup comes first, so an unknown key logs only this message even when there is
        // no text component.
        if (LanguageManager.Instance.HasKey(rootKey) == false)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(name + " - No such rootKey found in language base. Cannot translate. Reverting to placeholder");
            }
            return;
        }

        if (textComponent == null && textUIComponent == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(name + " - No text component on this gameobject. Cannot translate. Reverting to placeholder");
            }

            return;
        }

        if (rootKey == string.Empty)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(name + " - No rootKey provided for translation. Reverting to placeholder");
            }
            return;
        }

        // When both components are present, only the TextMesh Pro one is filled.
        if (textComponent != null)
        {
            textComponent.text = LanguageManager.Instance.GetTextValue(rootKey);

            if (textComponent.text == string.Empty)
            {
                textComponent.text = "MISSING TRANSLATION FOR " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName;
                if (Debug.isDebugBuild)
                {
                    Debug.Log("missing translation for: " + rootKey + "  (language: " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName + ")");
                }
            }

            MenuElementDecipher med = GetComponent<MenuElementDecipher>();
            TMProAutoSizeElement autoSizeElement = GetComponent<TMProAutoSizeElement>();

            if (med != null)
            {
                // RevealText receives the final text, including the missing-translation
                // placeholder.
                med.RevealText(textComponent.text);
            }

            if (autoSizeElement != null)
            {
                // This runs after the text is set, so the group recalculation measures the new
                // string.
                autoSizeElement.OnTextTranslated();
            }
        }
        else if (textUIComponent != null)
        {
            textUIComponent.text = LanguageManager.Instance.GetTextValue(rootKey);

            if (textUIComponent.text == string.Empty)
            {
                // Only the legacy Text path upper-cases the language name.
                textUIComponent.text = "MISSING TRANSLATION FOR " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName.ToUpper();
                if (Debug.isDebugBuild)
                {
                    Debug.Log("missing translation for: " + rootKey + "  (language: " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName + ")");
                }
            }
        }
    }
}
