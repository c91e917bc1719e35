/*
 * On start, fades the menu music out over five seconds and removes the menu sketch background.
 * When a decipher on this GameObject finishes, it loads the scene stored in AppState.sceneToLoad.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {

    void Start () {
        if(MenuBackgroundTicks.Instance != null)
            MenuBackgroundTicks.Instance.FadeOutMusic(5f);

        MenuBackgroundSketches sketchesObj = FindObjectOfType<MenuBackgroundSketches>();
        if(sketchesObj != null)
            Destroy(sketchesObj.gameObject);
    }

    void OnDecypherFinished() {
        LevelManager.Instance.LoadLevel(AppState.Instance.sceneToLoad );
    }
}
