/*
 * Opens the quit dialog through the scene's OverlayBehaviour whenever ActionTriggered runs.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour {

	private OverlayBehaviour overlayBehaviour;

	// Use this for initialization
	void Start () {
		overlayBehaviour = FindObjectOfType<OverlayBehaviour> ();
	}

	void ActionTriggered()
	{
		overlayBehaviour.EnableQuitDialog ();
	}
}
