/*
 * On action, sends ShowPopup to controlledPopup; Unity logs an error if nothing receives it.
 */
using UnityEngine;

public class OpenPopupButton : MonoBehaviour {

    public GameObject controlledPopup;

    void ActionTriggered() {
        controlledPopup.SendMessage("ShowPopup", SendMessageOptions.RequireReceiver);
    }
}
