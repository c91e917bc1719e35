/*
 * Places a battery prefab under this object, chosen at random on Start or by index for debugging.
 * It loads the prefab from Resources, replaces the previous child and shows the choice on the
 * debug panel when one exists.
 */
using UnityEngine;

public class MainBattery : MonoBehaviour
{
	public int batteryTypeIndex;
	public string[] batteryPaths;
	private DebugInfoPanel infoPanel;

	void Start()
	{
        infoPanel = FindObjectOfType<DebugInfoPanel>();
		GenerateRandomBattery();
	}

	public void GenerateRandomBattery()
	{      
		RemoveOldChild();
		// The upper bound is exclusive, so every entry can be picked. An empty batteryPaths makes
		// the lookup throw.
		batteryTypeIndex = Random.Range(0, batteryPaths.Length );
		GameObject batteryPrefab = Instantiate (Resources.Load<GameObject>(batteryPaths[batteryTypeIndex]));
		batteryPrefab.transform.SetParent(transform, false);
		batteryPrefab.transform.localPosition = Vector3.zero;

		if (infoPanel != null)
		{
			// The label shows the index and the path with "Batteries/" removed.
			infoPanel.batteryInfo.text = "Battery: (" + batteryTypeIndex + ") " + ((batteryPaths[batteryTypeIndex]).Replace("Batteries/", string.Empty)); 
		}
	}

	public void GenerateDebugBattery(int batteryIndex)
	{      
		RemoveOldChild();
		// The index is used as given, so it must be within batteryPaths.
		batteryTypeIndex = batteryIndex;
		GameObject batteryPrefab = Instantiate (Resources.Load<GameObject>(batteryPaths[batteryTypeIndex]));
		batteryPrefab.transform.SetParent(transform, false);
		batteryPrefab.transform.localPosition = Vector3.zero;

		if (infoPanel != null)
		{
			infoPanel.batteryInfo.text = "Battery: (" + batteryTypeIndex + ") " + ((batteryPaths[batteryTypeIndex]).Replace("Batteries/", string.Empty)); 
		}
	}

	private void RemoveOldChild()
	{
		// Only child 0 is removed, and its destruction completes at the end of the frame.
		if(transform.childCount > 0)
		{
			GameObject currentChild = transform.GetChild(0).gameObject;
			if(currentChild != null)
			{
				Destroy(currentChild);
			}
		}
	}
}
