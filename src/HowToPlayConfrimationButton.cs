/*
 * Finds the object named HowToPlayPopup and tells it to close when the button fires.
 */
using UnityEngine;

public class HowToPlayConfrimationButton : MonoBehaviour
{
	private void ActionTriggered()
	{
		GameObject.Find ("HowToPlayPopup").SendMessage ("ClosePopup", true, SendMessageOptions.RequireReceiver);
	}
}
