/*
 * Overrides ActionTriggered but loads the inherited sceneToGoToName, just as the base class does.
 */
using UnityEngine;

public class SceneChangeAltButton : SceneChangeButton {

    public string sceneToGoToOnPCName;
    [SerializeField] bool _goToPCSceneOnPRO = true;

    public override void ActionTriggered() {
        LevelManager.Instance.LoadLevel(sceneToGoToName);
    }
}
