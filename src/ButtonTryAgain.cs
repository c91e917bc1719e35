/*
 * Handles the try-again button by first counting the new game and reporting it to analytics, then
 * loading either the full-unlock offer scene or the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class ButtonTryAgain : MonoBehaviour
{
	private void ActionTriggered()
	{
		SendAnaliticsData();

		// The offer scene is chosen only for the free-with-review version, when the offer is not
		// yet recorded as proposed and no review was just given; the other path clears the review
		// flag.
		if (AppModel.Instance.CurrentVersionState() == VersionState.FreeWithReview && !PrefsManager.GetFullUnlockProposed() && !AppState.Instance.reviewJustGiven)
		{
			AppState.Instance.fullUnlockJustProposed = true;
			LevelManager.Instance.LoadLevel ("01i_AboutFull");
		}
		else
		{
			AppState.Instance.reviewJustGiven = false;
			LevelManager.Instance.LoadLevel ("01h_LoadingScene");
		}
	}

	private void SendAnaliticsData()
	{
		// The saved started-games count is incremented before the event is sent, so a player's
		// first game reports gameNumber 1.
		int gameNumber = PrefsManager.GetTotalGamesStartedCount();
		gameNumber++;
		PrefsManager.SetTotalGamesStartedCount (gameNumber);

		IDictionary<string, object> eventValue = new Dictionary<string, object>();
		eventValue.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
		eventValue.Add("gameNumber", gameNumber);

		string eventName = "gameStarted";
		string result = Analytics.CustomEvent(eventName, eventValue).ToString();
		if (Debug.isDebugBuild || Logging.IsEnabled)
		{
			Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, result);
		}
	}
}
