using UnityEngine;

/// <summary>
/// Loads sceneToGoToName on the triggered action; ActionTriggered is virtual so subclasses can
/// replace it.
/// </summary>
public class SceneChangeButton : MonoBehaviour {

    public string sceneToGoToName;
    public bool triggerOnCancelInput;
    public bool listenForButtons = true;

    public virtual void ActionTriggered() {
        LevelManager.Instance.LoadLevel(sceneToGoToName);
    }
}
