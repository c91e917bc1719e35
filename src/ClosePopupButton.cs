/*
 * Tells the assigned popup to close when the button fires, and logs an error if nothing on it
 * receives ClosePopup.
 */
using UnityEngine;

public class ClosePopupButton : MonoBehaviour
{
	public GameObject controlledPopup;

	private void ActionTriggered()
	{
		controlledPopup.SendMessage ("ClosePopup", true, SendMessageOptions.RequireReceiver);
	}
}
