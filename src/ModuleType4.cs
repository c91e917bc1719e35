/*
 * Runs a four-chevron puzzle whose answer is fixed by the scene. At Start it derives one target
 * direction per chevron: two from the battery type, one from the serial number index and one from
 * the cover type. Each direction is an index into areasColliders. ChevronHalted checks that every
 * chevron has fully stopped and that pointer i touches area correctDirections[i], then disarms
 * once and freezes all chevrons.
 */
using UnityEngine;

public class ModuleType4 : MonoBehaviour
{
	public Type4Chevron[] chevrons;
	public Collider2D[] areasColliders;
	public Collider2D[] pointersColliders;
	public string[] examples;

	private int[] correctDirections;

	private Module module;
	private MainCover cover;
	private MainBattery battery;
	private MainSerialNumber serialNo;
	private DebugInfoPanel infoPanel;

	private bool isDisarmed;

	void Start()
	{
		module = GetComponent<Module>();
		cover = FindObjectOfType<MainCover>();
		battery = FindObjectOfType<MainBattery>();
		serialNo = FindObjectOfType<MainSerialNumber>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();

		InitialSetup();
	}

	void InitialSetup()
	{
		// Always example 0, since the answer depends only on the cover, battery and serial number.
		module.exampleIndex = 0;
		// One target per chevron. IsAllCorrectPositions indexes this array by pointer, so
		// pointersColliders must have at most four entries.
		correctDirections = new int[4];
		correctDirections[0] = DirectionForChevron0();
		correctDirections[1] = DirectionForChevron1();
		correctDirections[2] = DirectionForChevron2();
		correctDirections[3] = DirectionForChevron3();

		if (infoPanel != null)
		{
			string debugInfo = name + ", EXAMPLE: " + module.exampleIndex.ToString() + " / Correct directions: " + MyTools.PrintIntArray(correctDirections);
			infoPanel.UpdateModuleInfo(transform.parent.name, debugInfo);
		}
	}

	/// <summary>
	/// Maps battery types 0 to 5 onto directions, so type 3 gives 3. Types outside that range fall
	/// through to 1, the same as type 0.
	/// </summary>
	int DirectionForChevron0()
	{
		if (battery.batteryTypeIndex == 1) //D
		{
			return 0;
		}
		else if (battery.batteryTypeIndex == 4 || battery.batteryTypeIndex == 5) //L R
		{
			return 2;
		}
		else if (battery.batteryTypeIndex == 2 || battery.batteryTypeIndex == 3) //Duo, Quad
		{
			return 3;
		}
		else if (battery.batteryTypeIndex == 0) //None
		{
			return 1;
		}
		return 1;
	}

	/// <summary>
	/// Serial indexes 4 and above fall through to direction 1.
	/// </summary>
	int DirectionForChevron1()
	{
		if (serialNo.serialNoIndex == 0) //0-9 stnd ANE
		{
			return 0;
		}
		else if (serialNo.serialNoIndex == 1) //I and O and +0 stnd ANE
		{
			return 2;
		}
		else if (serialNo.serialNoIndex == 2 || serialNo.serialNoIndex == 3) // +0 stnd and +1 stnd
		{
			return 3;
		}
		return 1;
	}

	int DirectionForChevron2()
	{
		if (battery.batteryTypeIndex == 4 || battery.batteryTypeIndex == 5) //Lit, Ntv
		{
			return 0;
		}
		else if (battery.batteryTypeIndex == 2 || battery.batteryTypeIndex == 3) //Duo, Quad
		{
			return 2;
		}
		else if (battery.batteryTypeIndex == 0 || battery.batteryTypeIndex == 1) //None, 1x 9V
		{
			return 3;
		}
		return 1;
	}

	/// <summary>
	/// Covers 0 to 5 map in pairs onto directions 0, 2 and 3. Any other cover index gives 1.
	/// </summary>
	int DirectionForChevron3()
	{
		if (cover.CoverTypeIndex == 0 || cover.CoverTypeIndex == 1)  //YZ,  purple
		{
			return 0;
		}
		else if (cover.CoverTypeIndex == 2 || cover.CoverTypeIndex == 3)  //panel9, binary
		{
			return 2;
		}
		else if (cover.CoverTypeIndex == 4 || cover.CoverTypeIndex == 5)  //panel5, opaque
		{
			return 3;
		}
		return 1;
	}

	public void ChevronHalted()
	{
		// isDisarmed makes success resolve only once, however many further halts arrive.
		if (!isDisarmed && AllChevronsFullStoped() && IsAllCorrectPositions())
		{
			isDisarmed = true;
			module.ResolveDisarm(true);
			StopPermanentAllChevrons();
		}
	}

	bool AllChevronsFullStoped()
	{
		for (int i = 0; i < chevrons.Length; i++)
		{
			if (chevrons[i].isFullStoped == false)
			{
				return false;
			}
		}
		return true;
	}

	bool IsAllCorrectPositions()
	{
		for (int i = 0; i < pointersColliders.Length; i++)
		{
			// Physics2D.IsTouching reports contacts from the last physics step, so the pointer
			// must already overlap its target area when this runs.
			if (!Physics2D.IsTouching(pointersColliders[i], areasColliders[correctDirections[i]]))
			{
				return false;
			}
		}
		return true; 
	}

	void StopPermanentAllChevrons()
	{
		for (int i = 0; i < chevrons.Length; i++)
		{
			chevrons[i].StopPermanent();
		}
	}
}
