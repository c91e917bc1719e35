/*
 * Shows the last defuse time on the win screen. In ranked games it compares that time with the
 * stored best for the current difficulty, and if it improves, saves it and shows a new-best sign
 * after a short delay. A separate method sends the time to a leaderboard chosen by difficulty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WinDefuseTimeDisplay : MonoBehaviour {

    public MenuElementDecipher timeValue;
    public GameObject newBestSign;

	#region Initial Setup
	void Start () {
        newBestSign.SetActive(false);
        DispalyTime();

        if (AppState.Instance.isRankedGame)
        {
            StartCoroutine(CheckNewBest());
        }
    }

    void DispalyTime()
    {
        // lastDefuseTime is in seconds, so 75.25 gives 01:15.250; Minutes is the TimeSpan
        // component, so any whole hours are dropped from the display.
        System.TimeSpan t = System.TimeSpan.FromSeconds(AppState.Instance.lastDefuseTime);

        string timeString = string.Format("{0:D2}:{1:D2}.{2:D3}",
                t.Minutes,
                t.Seconds,
                t.Milliseconds);

        timeValue.RevealText(timeString);
    }

    #region New best check
    IEnumerator CheckNewBest()
    {
        float previous = PrefsManager.GetBestTime(AppState.Instance.currentTimeDifficulty);
        // A stored 0 is treated as no previous best, so the current time replaces it.
        if(previous > AppState.Instance.lastDefuseTime || previous == 0)
        {
            PrefsManager.SetBestTime(AppState.Instance.currentTimeDifficulty, AppState.Instance.lastDefuseTime);

            if (Debug.isDebugBuild) { Debug.Log("New best time for difficulty  " + AppState.Instance.currentTimeDifficulty.ToString() + " set to: " + PrefsManager.GetBestTime(AppState.Instance.currentTimeDifficulty)); }
            // Only the sign is delayed; the new best has already been saved.
            yield return new WaitForSeconds(1.5f);
            newBestSign.SetActive(true);


        }
        else
        {
            newBestSign.SetActive(false);
            if (Debug.isDebugBuild) { Debug.Log("Defuse time for difficulty " + AppState.Instance.currentTimeDifficulty.ToString()
                + " is worse than previous"); }
        }

    }

    void ReportToGameCenter()
    {
        string identifier;

        if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Normal)
        {
            identifier = "com.teltalix.ThemBombs.bestTimesNormal";
        }
        else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Challenge)
        {
            identifier = "com.teltalix.ThemBombs.bestTimesChallange";
        }

        else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Expert)
        {
            identifier = "com.teltalix.ThemBombs.bestTimesExpert";
        }
        else
        {
            identifier = "com.teltalix.ThemBombs.bestTimesExpert";
        }

        SocialManager.Instance.ReportNewTime(identifier, AppState.Instance.lastDefuseTime);
    }
    #endregion
    #endregion
}
