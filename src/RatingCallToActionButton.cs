using UnityEngine;

public class RatingCallToActionButton : MonoBehaviour 
{
	public GameObject allButtons;
	public GameObject myCallToAction;

	//function triggered when listened button is activated
	private void ActionTriggered()
	{
		allButtons.SetActive(false);
		myCallToAction.SetActive(true);
    }
}
