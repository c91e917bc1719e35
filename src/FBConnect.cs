/*
 * Component with a private ActionTriggered method that takes no action.
 */
using UnityEngine;

public class FBConnect : MonoBehaviour {

    private void ActionTriggered()
    {
    }
}
