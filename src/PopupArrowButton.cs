/*
 * Passes a button action to the slides controller, counting it as a right arrow unless isRight is
 * cleared.
 */
using UnityEngine;

public class PopupArrowButton : MonoBehaviour
{
	public PopupSlidesController slidesController;
	public bool				isRight = true;

	private void ActionTriggered()
	{
		slidesController.ArrowClicked (isRight);
	}
}
