/*
 * Removes its GameObject on wake; its triggered action quits the application.
 */
using UnityEngine;

public class MenuQuitButton : MonoBehaviour {

    void Awake() {
        Destroy(gameObject);
    }

    void ActionTriggered() {
        Application.Quit();
    }
}
