/*
 * Measures defuse time as seconds since level load between StartTimer and StopTimerAndRecordScore,
 * and stores the difference in AppState.
 */
using UnityEngine;

public class DefuseTimer : MonoBehaviour {

	private float coverRemoveTime;

	public void StartTimer ()
	{
		coverRemoveTime = Time.timeSinceLevelLoad;

		if (Debug.isDebugBuild)
		{
			Debug.Log("Level Timer started. Cover removed at: " + coverRemoveTime.ToString());
		}
	}

	public void StopTimerAndRecordScore ()
	{
		// e.g. a start at 12.5 and a stop at 70 give 57.5 seconds.
		float _totalDefusingTime = Time.timeSinceLevelLoad - coverRemoveTime;
		AppState.Instance.lastDefuseTime = _totalDefusingTime;

		if (Debug.isDebugBuild)
		{
			Debug.Log("Level Timer Stoped at: " + Time.timeSinceLevelLoad.ToString() + " defuse time: " + AppState.Instance.lastDefuseTime.ToString());
		}
	} 
}
