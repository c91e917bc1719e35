/*
 * Clears any custom module selection at start, switching custom modules off and distraction
 * effects back on.
 */
using UnityEngine;

public class CustomModulesListResetter : MonoBehaviour
{
	private void Start()
	{
		AppState.Instance.customModulesList.Clear ();
		AppState.Instance.useCustomModules = false;
		AppState.Instance.distractionEnabled = true;
	}
}
