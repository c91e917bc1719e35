/*
 * When its action triggers, calls ResolveDisarm(true) on every active Module found in the scene.
 */
using UnityEngine;

public class AutoWinButton : MonoBehaviour {

    public void ActionTriggered()
    {
        Module[] modules = FindObjectsOfType<Module>();

        foreach (Module module in modules)
        {
            module.ResolveDisarm(true);
        }
    }

}
