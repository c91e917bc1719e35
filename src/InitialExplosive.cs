/*
 * Places an explosive prefab under this object, picked at random on Start or by index for
 * debugging. On small screens bigFontSuffix is appended to the path. The prefab is loaded from
 * Resources, parented at the local origin after the old child is removed, and reported on the
 * debug panel when one exists.
 */
using UnityEngine;

public class InitialExplosive : MonoBehaviour
{
	public string[] eplosivePrefabsPaths;
	public string bigFontSuffix;
	public int explosiveTypeIndex;
	private DebugInfoPanel infoPanel;

	private void Start()
	{
        infoPanel = FindObjectOfType<DebugInfoPanel>();
		GenerateRandomExplosive();
	}

    public void GenerateRandomExplosive()
	{       
		RemoveOldChild();
		// Integer Random.Range excludes its upper bound, so the index is 0 to Length - 1. An empty
		// path array makes the lookup below throw.
		explosiveTypeIndex = Random.Range(0, eplosivePrefabsPaths.Length);
		string pathToPrefab = eplosivePrefabsPaths[explosiveTypeIndex];

		if (AppModel.Instance.IsSmallScreen())
		{
			pathToPrefab += bigFontSuffix;
		}

		// A path with the suffix added must also exist under Resources, or the load returns null
		// and Instantiate fails.
		GameObject explosivePrefab = Instantiate(Resources.Load<GameObject>(pathToPrefab));
		explosivePrefab.transform.SetParent(transform, false);
		explosivePrefab.transform.localPosition = Vector3.zero;

		if (infoPanel != null)
		{
            // The label uses the unsuffixed array entry with "Explosives/" removed.
            infoPanel.explosiveInfo.text = "Explosive: (" + explosiveTypeIndex + ") " + ((eplosivePrefabsPaths[explosiveTypeIndex]).Replace("Explosives/", string.Empty));
		}	
	}

 	public void GenerateDebugExplosive(int explosiveIndex)
	{       
		RemoveOldChild();
		explosiveTypeIndex = explosiveIndex;
		// The index is not range-checked; it must be within eplosivePrefabsPaths.
		string pathToPrefab = eplosivePrefabsPaths[explosiveTypeIndex];

		if (AppModel.Instance.IsSmallScreen())
		{
			pathToPrefab += bigFontSuffix;
		}

		GameObject explosivePrefab = Instantiate(Resources.Load<GameObject>(pathToPrefab));
		explosivePrefab.transform.SetParent(transform, false);
		explosivePrefab.transform.localPosition = Vector3.zero;

		if (infoPanel != null)
		{
			infoPanel.explosiveInfo.text = "Explosive: (" + explosiveTypeIndex + ") " + ((eplosivePrefabsPaths[explosiveTypeIndex]).Replace("Explosives/", string.Empty));
		}	
	}

	private void RemoveOldChild()
	{
		// Only the first child is destroyed. Destroy is deferred to the end of the frame, so the
		// old and new objects coexist until then.
		if (transform.childCount > 0)
		{
			GameObject currentChild = transform.GetChild(0).gameObject;
			if (currentChild != null)
			{
				Destroy(currentChild);
			}
		}
	}
}
