/*
 * Backs the settings screen: Start shows the current language in the picker; SaveAndExit saves the
 * picked culture's code in lowercase, switches the live language and loads the 01a_Start scene;
 * SetDefaults resets the picker and redisplays it.
 */
using UnityEngine;
using SmartLocalization;

public class SettingsController : MonoBehaviour {

    public LanguagePicker languagePicker;

    // Use this for initialization
    void Start () {
        languagePicker.DisplayCurrentLanguage();
	}
    public void SaveAndExit() {
        PrefsManager.SetGameLanguage(languagePicker.currentlySelectedCulture.languageCode.ToLower());
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(languagePicker.currentlySelectedCulture);
        LevelManager.Instance.LoadLevel("01a_Start");
    }
    public void SetDefaults() {
        languagePicker.ResetToDefault();
        languagePicker.DisplayCurrentLanguage();
    }
}
