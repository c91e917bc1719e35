/*
 * On touch release, closes the quit dialog and hides the GUI camera, the first child of every nav
 * button and the pointer canvas. It restores them all after 12 seconds.
 */
using UnityEngine;

public class PrepareScreenHiddenButton : MonoBehaviour {

	private OverlayBehaviour ob;
	private NavButton[] navButtons;
	private PointerCanvas pc;
	private Camera GUICamera;

	private void OnTouchUp()
	{
		ob = FindObjectOfType<OverlayBehaviour>();
		GUICamera = ob.transform.GetComponentInChildren<Camera>();
		ob.DisableQuitDialog();
		GUICamera.enabled = false;

		navButtons = FindObjectsOfType<NavButton>();
		foreach (NavButton n in navButtons)
		{
			n.transform.GetChild(0).gameObject.SetActive(false);
		}

		// The canvas is cached after the first lookup because FindObjectOfType skips inactive
		// objects, and this code deactivates it.
		if (pc == null)
		{
			pc = FindObjectOfType<PointerCanvas>();
		}
		if (pc != null)
		{
			pc.gameObject.SetActive(false);	
		}

		// ResetState uses the camera and buttons stored by this call.
		Invoke("ResetState", 12f);
	}

	private void ResetState()
	{
		GUICamera.enabled = true;
		foreach (NavButton n in navButtons)
		{
			n.transform.GetChild(0).gameObject.SetActive(true);
		}

		if (pc != null)
		{
			pc.gameObject.SetActive(true);
		}
	}
}
