/*
 * Fills three menu labels at start with the saved best times for the normal, challenge and expert
 * time difficulties, each shown as minutes, seconds and milliseconds, or as a dash placeholder
 * when no time is stored.
 */
using UnityEngine;
using System;

public class BestTimesDisplay : MonoBehaviour
{
	public MenuElementDecipher normalBestTime;
	public MenuElementDecipher challangeBestTime;
	public MenuElementDecipher expertBestTime;

	private void Start()
	{
		ShowBestTimes ();
	}

	private void ShowBestTimes()
	{
		normalBestTime.RevealText (FormatBestTime(TimeDifficulty.Normal));
		challangeBestTime.RevealText (FormatBestTime(TimeDifficulty.Challenge));
		expertBestTime.RevealText (FormatBestTime(TimeDifficulty.Expert));
	}

	private string FormatBestTime(TimeDifficulty difficulty)
	{
		float time = PrefsManager.GetBestTime (difficulty);
		string formatedTime;
		// A stored time of zero means no best time has been recorded yet.
		if (time != 0)
		{
			TimeSpan formatTime = TimeSpan.FromSeconds (time);
			// Only the minute component is shown, so whole hours drop out; 83.5 seconds becomes
			// 01:23.500.
			formatedTime = string.Format ("{0:D2}:{1:D2}.{2:D3}", formatTime.Minutes, formatTime.Seconds, formatTime.Milliseconds);
		}
		else
		{
			formatedTime = " — — — — — —";
		}

		return formatedTime;
	}
}
