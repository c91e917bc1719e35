/*
 * Sets up the removable cover on Start. It picks one of the cover definitions and spawns its main
 * prefab under this object and its border prefab under the "BorderCover" object. It then counts
 * the CoverScrew objects in the scene as the screws to remove. Each ScrewUnscrewed call lowers the
 * count, and at zero the cover animates away and the defuse timer starts. The cover instruction
 * countdown is then stopped and an analytics event is sent. DestroyCover later deletes the spawned
 * cover, lowers the vignette and frees the cover sprite.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;

public class MainCover : MonoBehaviour
{
	public AudioClip moveAwaySound;
	public bool KeepCoverInEditor;
	public int CoverTypeIndex;
	public bool isCoverOn;
	
	private Animator animator;
	private CameraNavigation camNavigation;
	private Transform borderCoverTransform;
	private DistractionEffects distrEff;
	private int screwsLeft;
	private DebugInfoPanel infoPanel;
	private Object coverSprite;

	//This array cannot be read from file - see http://answers.unity3d.com/questions/632026/reading-array-from-txt-file.html
	public Cover[] covers = new Cover[]
	{
		new Cover("GreenCover4",  "Covers-Main/Prefabs/Cover4Green",  0 ,"Covers-Border/Prefabs/BorderCoverGreen"),
		new Cover("GreenCover6",  "Covers-Main/Prefabs/Cover6Green",  0, "Covers-Border/Prefabs/BorderCoverGreen"),
		new Cover("RedCover4",    "Covers-Main/Prefabs/Cover4Red",    1 ,"Covers-Border/Prefabs/BorderCoverRed"),
		new Cover("RedCover6",    "Covers-Main/Prefabs/Cover6Red",    1, "Covers-Border/Prefabs/BorderCoverRed"),
		new Cover("BlueCover4",   "Covers-Main/Prefabs/Cover4Blue",   2 ,"Covers-Border/Prefabs/BorderCoverBlue"),
		new Cover("BlueCover6",   "Covers-Main/Prefabs/Cover6Blue",   2, "Covers-Border/Prefabs/BorderCoverBlue")
	};

	void Start()
	{
		animator = GetComponent<Animator>();
		camNavigation = FindObjectOfType<CameraNavigation>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();
		distrEff = FindObjectOfType<DistractionEffects>();
		borderCoverTransform = GameObject.Find("BorderCover").GetComponent<Transform>();
		// The order matters: SpawnCover reads CoverTypeIndex, and the screws are counted after
		// spawning so any CoverScrew inside the new prefab is included.
		GenerateRandomCover();
		SpawnCover();
		screwsLeft = FindObjectsOfType<CoverScrew>().Length;
	}
	
	public void GenerateRandomCover()
	{
		// The pick is uniform over all entries; the upper bound is exclusive.
		CoverTypeIndex = Random.Range(0, covers.Length);

		if (infoPanel != null){
			infoPanel.coverInfo.text = "Cover: (" + CoverTypeIndex + ") " + covers[CoverTypeIndex].CoverName; 
		}
	}

	public void GenerateDebugCover(int coverIndex)
	{
		// The index is not range-checked, and SpawnCover runs only from Start, so calling this
		// afterwards changes only the index and label.
		CoverTypeIndex = coverIndex;

		if (infoPanel != null){
			infoPanel.coverInfo.text = "Cover: (" + CoverTypeIndex + ") " + covers[CoverTypeIndex].CoverName; 
		}
	}	

	public void ScrewUnscrewed()
	{
		screwsLeft--;
		// Because the test is <= 0, any call after the count reaches zero repeats the whole
		// removal sequence.
		if(screwsLeft <= 0)
		{
			animator.SetTrigger("moveAway");
			SoundManager.Instance.PlayRandomizedSfx(moveAwaySound, 0.8f, 1.2f);
			DefuseTimer timer = FindObjectOfType<DefuseTimer>();
			if (timer != null)
			{
				timer.StartTimer();	
			}
			else if (Debug.isDebugBuild)
			{
				Debug.Log("Defuse Timer script or object not found. Cannot start timer");		
			}
			FindObjectOfType<CoverInstruction>().StopCountdown();
			
			//Analytics - total number of covers removed:
			string eventName = "coverRemoved";
			// The returned result is converted to text only for the log line.
			string result = Analytics.CustomEvent(eventName).ToString();
			if (Debug.isDebugBuild || Logging.IsEnabled)
			{
				Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, result);
			}
		}
	}

	private void SpawnCover()
	{
		DisableNavButtons();
		GameObject spawned = Instantiate(Resources.Load<GameObject>(covers[CoverTypeIndex].PrefabPath));
		// Setting parent keeps the world position, so the local position is zeroed afterwards to
		// sit on the parent.
		spawned.transform.parent = transform;
		spawned.transform.localPosition = Vector3.zero;
		GameObject spawnedBorder = Instantiate(Resources.Load<GameObject>(covers[CoverTypeIndex].BorderCoverPrefab));
		spawnedBorder.transform.parent = borderCoverTransform;
		spawnedBorder.transform.localPosition = Vector3.zero;
		isCoverOn = true;
	}

	private void DisableNavButtons()
	{
		camNavigation.DisableAllNavButtons(false);
	}

	private void EnableNavButtons()
	{
		camNavigation.EnableAllNavButtons();
	}

	private void AdjustTickSoundOnTimer()
	{
		FindObjectOfType<CountDownTimer>().AdjustTickSoundForCoverRemoval();
		isCoverOn = false;
		// Queues a 0.1 rise in target stress, which takes effect 0.5 seconds later.
		distrEff.AdjustStress(true, 0.1f); //(increseStress, valueToAdjust)
	}

	private void DestroyCover()
	{
		// The sprite is captured before destroying child 0 so it can still be unloaded afterwards.
		coverSprite = this.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
		Destroy(this.transform.GetChild(0).gameObject);
		FindObjectOfType<DistractionEffects>().SetVigneteSortingOrderPostCoverRemoval();
		StartCoroutine(UnloadCoverSprite());
	}

	private IEnumerator UnloadCoverSprite()
	{
		yield return new WaitForSeconds(1f);
		Resources.UnloadAsset(coverSprite);
		// The wait until the unload has finished comes before forcing a garbage collection.
		var unload = Resources.UnloadUnusedAssets();
		while (!unload.isDone)
			yield return null;
		System.GC.Collect();
	}
}

/// <summary>
/// Plain data holder for one cover option: a display name, the main and border prefab paths under
/// Resources, and a colour index.
/// </summary>
public class Cover
{
	public Cover(string _coverName, string _prefabPath, int _colorIndex, string _borderCoverPath) {
		CoverName = _coverName;
		PrefabPath = _prefabPath;
		ColorIndex = _colorIndex;
		BorderCoverPrefab = _borderCoverPath;
	}

	public string CoverName { get; set; }
	public string PrefabPath { get; set; }
	public int ColorIndex { get; set; }
	public string BorderCoverPrefab { get; set; }
}
