/*
 * Closes the how-to-play popup. The first time through, it reports completion, marks the tutorial
 * as viewed and, for a fully unlocked version or a player with no games started, starts a first
 * normal-time game directly. In every other case it returns to the start scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class HowToPlayClosingScript : MonoBehaviour
{
	public void ClosePopup()
	{
		if (!PrefsManager.GetTutorialViewed())
		{
			string eventName = "howToPlayFinished";
			string result = Analytics.CustomEvent(eventName).ToString();
			if (Debug.isDebugBuild || Logging.IsEnabled)
			{
				Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, result);
			}

			// This is marked before the next scene is chosen, so any later close goes straight to
			// the start scene.
			PrefsManager.SetTutorialViewed (true);

			if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked || PrefsManager.GetTotalGamesStartedCount() <= 0)
			{
				ForcesStartFirstGame ();
			}
			else
			{
				LevelManager.Instance.LoadLevel ("01a_Start");
			}
		}
		else
		{
			LevelManager.Instance.LoadLevel ("01a_Start");
		}
	}


	private void ForcesStartFirstGame()
	{
		// Time difficulty is always Normal; the full version gets a ranked normal-module game and
		// other versions an unranked beginner one.
		AppState.Instance.currentTimeDifficulty = TimeDifficulty.Normal;
		if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked)
		{
			AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Normal;
			AppState.Instance.isRankedGame = true;
		}
		else
		{
			AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Begginer;
			AppState.Instance.isRankedGame = false;
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log ("Module difficulty set to: " + AppState.Instance.currentModuleDifficulty);
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log ("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty);
		}
		AppState.Instance.sceneToLoad = "02a_MainNormal";

		// Sent after the difficulties are set, because the event carries the module difficulty.
		SendAnaliticsData();

		// The background sketches object is optional; it is destroyed only if one is found.
		MenuBackgroundSketches menuSketches = FindObjectOfType (typeof(MenuBackgroundSketches)) as MenuBackgroundSketches;
		if (menuSketches != null)
		{
			GameObject.Destroy (menuSketches.gameObject);
		}

		LevelManager.Instance.LoadLevel ("01h_LoadingScene");
	}

	private void SendAnaliticsData()
	{
		// Increments and saves the started-games count, then sends it with the module difficulty,
		// so the first game reports gameNumber 1.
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
