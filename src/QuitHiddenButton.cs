/*
 * Shows the assigned debug info panel on touch release.
 */
using UnityEngine;

public class QuitHiddenButton : MonoBehaviour {

	public DebugInfoPanel debugInfoPanel;

	private void OnTouchUp()
	{
		debugInfoPanel.SetVisible();
	}
}
