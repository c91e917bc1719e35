/*
 * Component with a private ActionTriggered method that takes no action.
 */
using UnityEngine;

public class FBLogOut : MonoBehaviour {

    private void ActionTriggered()
    {
    }
}
