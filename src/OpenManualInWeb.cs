/*
 * Opens the manual in the browser on the triggered action, using ManualURL or a built-in fallback
 * when that field is empty. It first sends a custom analytics event, whose result is logged in
 * debug builds or when Logging.IsEnabled.
 */
using UnityEngine;

using UnityEngine.Analytics;


public class OpenManualInWeb : MonoBehaviour {

    public string ManualURL;

    void ActionTriggered() {
        OpenManualInBrowser();
    }

    void OpenManualInBrowser() {
        string destinationUrl = string.Empty;

        if(string.IsNullOrEmpty(ManualURL))
            destinationUrl = "https://gamesite.example/manual";
        else
            destinationUrl = ManualURL;

        if(Debug.isDebugBuild)
            Debug.Log("Opening URL: " + destinationUrl);

        string eventName = "manualDownloadClicked";
        string eventResult = Analytics.CustomEvent(eventName).ToString();
        if(Debug.isDebugBuild || Logging.IsEnabled) {
            Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, eventResult);

        }
        Application.OpenURL(destinationUrl);
    }
}
