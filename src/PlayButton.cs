/*
 * On the triggered action, loads the difficulty select scene through LevelManager.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

    void ActionTriggered() {
        LevelManager.Instance.LoadLevel("01c_DifficultySelect");
    }
}
