/*
 * Loads the custom difficulty wizard scene without the Pro suffix on touch release.
 */
using UnityEngine;

public class SwitchToNonPROHiddenButton : MonoBehaviour {

	private void OnTouchUp()
	{
		LevelManager.Instance.LoadLevel("01g_CustomDifficultyWizzard");
	}
}
