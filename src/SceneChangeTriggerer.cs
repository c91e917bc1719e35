/*
 * Forwards a scene name to LevelManager, so UI events can load scenes.
 */
using UnityEngine;

public class SceneChangeTriggerer : MonoBehaviour {

    public void LoadScene(string sceneName) {
        LevelManager.Instance.LoadLevel(sceneName);
    }
}
