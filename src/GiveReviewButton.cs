/*
 * When triggered, records the review reward in prefs, sends an analytics event and opens the
 * review URL, in that order, so the reward is granted whether or not a review is written.
 */
using UnityEngine;


public class GiveReviewButton: MonoBehaviour
{
	// MAIN FUNCTIONALITY
    private void ActionTriggered()
    {
        UnlockReward();
        SendAnaliticsInfo();
		OpenReviewPage();
    }
	
	private void OpenReviewPage()
	{
		Application.OpenURL(AppModel.Instance.ReviewURL());
	}
	
    private void UnlockReward()
    {
        PrefsManager.SetReviewGiven(true);
    }
	
	private void SendAnaliticsInfo()
	{
        string eventName = "reviewGiven";
		string analiticsResult = UnityEngine.Analytics.Analytics.CustomEvent(eventName).ToString();
		if (Debug.isDebugBuild || Logging.IsEnabled) 
		{
			Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, analiticsResult);
		}
	}
}
