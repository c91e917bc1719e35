/*
 * Cancels quitting: ActionTriggered closes the quit dialog and restores input through
 * OverlayBehaviour.
 */
using UnityEngine;

public class QuitKeepPlaying : MonoBehaviour {

	private OverlayBehaviour overlayBehaviour;

	// Use this for initialization
	void Start () {
		overlayBehaviour = FindObjectOfType<OverlayBehaviour> ();
	}

	void ActionTriggered()
	{
		overlayBehaviour.DisableQuitDialog ();
	}
}
