/*
 * Clears all saved player preferences when its action triggers, logging that in debug builds.
 */
using UnityEngine;

public class DebugResetPlayerPrefs : MonoBehaviour {

    private void ActionTriggered()
    {
        PrefsManager.ResetAllPlayerPrefs();
        if (Debug.isDebugBuild) Debug.Log("Player prefs deleted");
    }
}
