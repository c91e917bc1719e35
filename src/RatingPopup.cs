/*
 * Shows and hides a single rating popup by setting the Animator bool showPopup. While the popup is
 * open, every active SceneChangeButton in the scene stops listening. The popup always opens on its
 * button page, with both call-to-action pages hidden. ShowPopup and ClosePopup each fetch the
 * Animator the first time they need it, so either one can be called first.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class RatingPopup : MonoBehaviour {

    public GameObject myBody;
	public GameObject myClosingPanel;

	public GameObject buttons;
	public GameObject callToActionA;
	public GameObject callToActionB;

	public StandardButton myClosingButton;
	public StandardButton laterButton;

	[HideInInspector]
	public bool isVisible;

	private Animator myAnimator;

	public void ShowPopup()
	{
	    isVisible = true;
        myBody.SetActive(true);
		if (myAnimator == null) {myAnimator = GetComponent<Animator>();}
		myAnimator.SetBool("showPopup", true);

		// These buttons sit on layer 10 while the popup is open. ClosePopup moves them to layer 2,
		// Unity's built-in Ignore Raycast layer.
		myClosingButton.gameObject.layer = 10;
		laterButton.gameObject.layer = 10;
		myClosingPanel.SetActive(true);

		// open up start page

		buttons.SetActive(true);
	
		// close other stages
		callToActionA.SetActive(false);
		callToActionB.SetActive(false);

		SetButtonListeningOnOtherElements(false);


	}

	public void ClosePopup(bool wasTriggeredByUser = true)
	{
	    isVisible = false;
        if (myAnimator == null) {myAnimator = GetComponent<Animator>();}
		myAnimator.SetBool("showPopup", false);

		myClosingButton.gameObject.layer = 2;
		laterButton.gameObject.layer = 2;
		myClosingPanel.SetActive(false);

        if (wasTriggeredByUser)
        {
	        if (Debug.isDebugBuild) Debug.Log("Close popup triggered by user");
            var desc = "ratingPopupClosedByUser";
            // The analytics event is sent only for closes the user starts.
            var evtResult = Analytics.CustomEvent(desc).ToString();
            if (Debug.isDebugBuild || Logging.IsEnabled)  Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", desc, evtResult);
        } else if (!wasTriggeredByUser)
        {
	        if (Debug.isDebugBuild) Debug.Log("Close popup triggered by game");
        }

		SetButtonListeningOnOtherElements(true);
	}

	/// <summary>
	/// Unlike ClosePopup, this hides the body at once without the animator, leaves the button
	/// layers as they are and sends no analytics.
	/// </summary>
	public void DisablePopup()
	{
	    myBody.SetActive(false);
        myClosingPanel.SetActive(false);
        isVisible = false;
	    SetButtonListeningOnOtherElements(true);
    }
	
    private void SetButtonListeningOnOtherElements(bool setOn)
    {
	    // FindObjectsOfType returns only active objects, so a SceneChangeButton that is activated
	    // later keeps its own listening state.
	    var listOfButtons = FindObjectsOfType<SceneChangeButton>();
	    foreach (var button in listOfButtons)
	    {
	        button.listenForButtons = setOn;
	    }
    }

}
