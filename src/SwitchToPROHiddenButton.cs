/*
 * Loads the Pro custom difficulty wizard scene on touch release.
 */
using UnityEngine;

public class SwitchToPROHiddenButton : MonoBehaviour {

	private void OnTouchUp()
	{
		LevelManager.Instance.LoadLevel("01g_CustomDifficultyWizzard_Pro");
	}

}
