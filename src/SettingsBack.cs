/*
 * On the triggered action, asks the settings controller to save and exit.
 */
using UnityEngine;

public class SettingsBack : MonoBehaviour {

    public SettingsController settingsController;

    void ActionTriggered () {
        settingsController.SaveAndExit();
    }
}
