/*
 * Lets the player step through the localization manager's supported languages and show the English
 * name of the one chosen. The choice is held in currentlySelectedCulture; nothing in this file
 * loads it.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class LanguagePicker : MonoBehaviour {

    public MenuElementDecipher myText;
    public SmartCultureInfo currentlySelectedCulture;

    void Awake () {
        currentlySelectedCulture = LanguageManager.Instance.CurrentlyLoadedCulture;
    }

    public void LanguageUp () {
        StepLanguage(1);
    }

    public void LanguageDown () {
        StepLanguage(-1);
    }

    void StepLanguage (int step) {
        List<SmartCultureInfo> languages = LanguageManager.Instance.GetSupportedLanguages();
        int index = languages.FindIndex(x => x.languageCode == currentlySelectedCulture.languageCode);
        // Adding Count before the modulo wraps both ways: with three languages, stepping down from
        // index 0 gives (0 - 1 + 3) % 3 = 2.
        index = (index + step + languages.Count) % languages.Count;
        currentlySelectedCulture = languages[index];
        DisplayCurrentLanguage();
    }

    public void DisplayCurrentLanguage () {
        myText.RevealText(currentlySelectedCulture.englishName);
    }

    public void ResetToDefault () {
        SmartCultureInfo deviceCulture = LanguageManager.Instance.GetDeviceCultureIfSupported();
        if (deviceCulture != null) {
            currentlySelectedCulture = deviceCulture;
        } else {
            // Falls back to English when the device's language is not supported.
            currentlySelectedCulture = LanguageManager.Instance.GetSupportedLanguages().Find(x => x.languageCode == "en");
        }
    }
}
