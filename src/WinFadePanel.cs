/*
 * When WinAnimFinished is called, finds the ModulesManager and tells it the win animation has
 * finished; debug builds log if none is found.
 */
using UnityEngine;

public class WinFadePanel : MonoBehaviour {

    void WinAnimFinished()
    {
       ModulesManager  manager = (ModulesManager)FindObjectOfType(typeof(ModulesManager));

        if(manager != null)
        {
            manager.SetWinAnimFinished();
        }
        else if (Debug.isDebugBuild)
        {
            Debug.Log("Cannot find Modules Manager - that is really bad");
        }
    }
}
