/*
 * Confirms quitting: ActionTriggered ends the level as a user-forced explosion through
 * OverlayBehaviour.
 */
using UnityEngine;

public class QuitConfirmButton : MonoBehaviour {

	private OverlayBehaviour overlayBehaviour;

	// Use this for initialization
	void Start () {
		overlayBehaviour = FindObjectOfType<OverlayBehaviour> ();
	}

	void ActionTriggered()
	{
		overlayBehaviour.ExplodeAndEndLevel (true);
	}
}
