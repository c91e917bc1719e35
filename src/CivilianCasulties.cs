/*
 * Runs the civilian counter on the starting story. CivilianSetup picks a random starting count and
 * a hidden floor, and if the venue allows evacuation it rerolls the evacuation rate each second
 * after 3 s. While the story is visible, Update drains the count smoothly and never below the
 * floor. Once hidden, the repeating call subtracts whole steps until it reaches the floor, then
 * cancels itself.
 */
using UnityEngine;
using TMPro;

public class CivilianCasulties : MonoBehaviour {

	public TextMeshProUGUI killCountText;
	public bool isStartingStoryVisible;
	public float remainingCivilians;
	public float startingCivilians;
	public float currentEvacRate;

	private int finalCivCasulties;
	private Venue currentVenue;
	private string rawText = string.Empty;

	public void CivilianSetup (Venue _currentVenue)
	{
		currentVenue = _currentVenue;             

		remainingCivilians = Random.Range (currentVenue.MinStartCivilians, currentVenue.MaxStartCivilians);
		startingCivilians = remainingCivilians;
		rawText = SmartLocalization.LanguageManager.Instance.GetTextValue("2_STARTING_STORY_CIVILIAN_COUNT_IN_BLAST_ZONE");
		DisplayKillCountText();

		// The floor is 50–150% of MinEndCivilians, truncated; e.g. 100 gives Random.Range(50,
		// 150), whose int upper bound is exclusive.
		finalCivCasulties = Random.Range ((int)(currentVenue.MinEndCivilians * 0.5f), (int)(currentVenue.MinEndCivilians * 1.5f));

		if (currentVenue.EvacuationAllowed)
		{
			InvokeRepeating ("UpdateEvacRate", 3f, 1f);
		}

		isStartingStoryVisible = true;
	}

	private void UpdateEvacRate ()
	{
		currentEvacRate = Random.Range ((int)(currentVenue.AverageEvacuationRate * 0.5f), (int)(currentVenue.AverageEvacuationRate * 1.5f));

		if (!isStartingStoryVisible)
		{
			// Truncates before subtracting, so the smooth fractional drain from Update is dropped.
			remainingCivilians = (int)remainingCivilians - currentEvacRate;

			if (remainingCivilians <= finalCivCasulties)
			{
				// Cancelling stops the rate reroll, so currentEvacRate freezes at its last value.
				CancelInvoke();
				remainingCivilians = finalCivCasulties;
			}
		}
	}

	private void DisplayKillCountText ()
	{
		int _displayCount = (int)remainingCivilians; 
		killCountText.text = rawText.Replace ("#NUMBER#", _displayCount.ToString());
	}

	void Update ()
	{
		if (isStartingStoryVisible)
		{
			remainingCivilians -= (currentEvacRate * Time.deltaTime);
			// The clamp keeps the displayed count from passing the floor between the
			// once-per-second rate updates.
			remainingCivilians = Mathf.Clamp (remainingCivilians, finalCivCasulties, 1000000f);
			DisplayKillCountText();
		}
	}
}
