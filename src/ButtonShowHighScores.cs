/*
 * Removes its own object on waking; its action handler would open a leaderboard.
 */
using UnityEngine;

public class ButtonShowHighScores : MonoBehaviour
{
	void Awake()
	{
		Destroy (gameObject);
	}

	private void ActionTriggered()
	{
		SocialManager.Instance.ShowHighScores ("com.teltalix.ThemBombsLSet");
	}
}
