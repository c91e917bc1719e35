/*
 * Starts a game from a menu button. It copies its module and time difficulty, ranked flag and
 * scene name into AppState, counts the start and reports it to analytics. It then loads the
 * loading scene rather than sceneName itself. In the complete-game version, a player who has never
 * started a game is sent straight into play by the Normal/Normal button, without a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class GameStarterButton : MonoBehaviour {

    [Header("Setup")]
    public ModulesDifficulty moduleDifficultyToSet;
    public TimeDifficulty timeDifficultyToSet;
    public string sceneName;
    public bool isRankedGame = true;

	void Start () {
        // All four conditions must hold, so only a button set to Normal/Normal auto-starts, and
        // only while the stored games-started count is zero or less. The first start raises the
        // count to 1, which stops this on later visits.
        if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked &&
            PrefsManager.GetTotalGamesStartedCount() <= 0 &&
            moduleDifficultyToSet == ModulesDifficulty.Normal &&
            timeDifficultyToSet == TimeDifficulty.Normal)
        {
            StartCoroutine(CoR_ForceLoadLevel());
        }
	}

    IEnumerator CoR_ForceLoadLevel()
    {
        // Defers the start to the end of the first frame instead of loading from inside Start.
        yield return new WaitForEndOfFrame();
        if (Debug.isDebugBuild)
        {
            Debug.Log("Force-loading first level");
        }
        ActionTriggered();
    }

    private void ActionTriggered()
    {
        SetModuleDifficulty();
        SetTimeDifficulty();
        AppState.Instance.isRankedGame = isRankedGame;
        AppState.Instance.sceneToLoad = sceneName;
        SendAnaliticsData();
        MenuBackgroundSketches menuSketches = FindObjectOfType<MenuBackgroundSketches>();
        if(menuSketches != null)
        {
            Destroy(menuSketches.gameObject);
        }

        LevelManager.Instance.LoadLevel("01h_LoadingScene");
    }

    private void SetModuleDifficulty()
    {
        AppState.Instance.currentModuleDifficulty = moduleDifficultyToSet;
        if (Debug.isDebugBuild)
        {
            Debug.Log("Module difficulty set to: " + AppState.Instance.currentModuleDifficulty.ToString());
        }
    }

    private void SetTimeDifficulty()
    {
        AppState.Instance.currentTimeDifficulty = timeDifficultyToSet;
        if (Debug.isDebugBuild)
        {
            Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
        }
    }

    private void SendAnaliticsData()
    {
        // The stored count is raised before sending, so the first game reports gameNumber 1.
        int gamesCount = PrefsManager.GetTotalGamesStartedCount();
        gamesCount++;
        PrefsManager.SetTotalGamesStartedCount(gamesCount);
        IDictionary <string, System.Object> eventValue = new Dictionary<string, System.Object> ();
        eventValue.Add("moduleDifficulty", moduleDifficultyToSet.ToString());
        eventValue.Add("gameNumber", gamesCount);
        var result = Analytics.CustomEvent("gameStarted", eventValue);
        if (Debug.isDebugBuild || Logging.IsEnabled)
        {
            Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", "gameStarted", result);
        }
    }
}
