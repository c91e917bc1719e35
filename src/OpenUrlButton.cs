/*
 * On the triggered action, opens urlToOpen through the platform's URL handler.
 */
using UnityEngine;

public class OpenUrlButton : MonoBehaviour {

    public string urlToOpen;

    void ActionTriggered() {
        
        Application.OpenURL(urlToOpen);
    }
}
