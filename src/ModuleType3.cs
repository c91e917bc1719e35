/*
 * Runs a blinking-triangles puzzle over eight triangles. At Start it reads one comma-separated set
 * of triangle indexes and derives the triangles that must be pressed from the cover, battery and
 * serial number found in the scene. It then blinks the set's triangles endlessly in reshuffled
 * order. Pressing a triangle starts the LED timer, and when the timer ends LedTimerEnded compares
 * each triangle's isPressed flag with the required list and passes or fails the module.
 * SetDisarmed stops the blink chain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ModuleType3 : MonoBehaviour
{
	public Type3Triangle[] triangles;
	public Type3LedTimer ledTimer;
	/// <summary>
	/// Each entry lists triangle indexes 0 to 7 separated by commas, such as "1,3,5". Indexes must
	/// be distinct, because the inverse rule sizes its array as 8 minus their count.
	/// </summary>
	public string[] blinkingTrianglesSets;

	public float blinkIntervalMin = 0.4f;
	public float blinkIntervalMax = 1.5f;

	public float timeToInputCorrectLayout = 3;

	/// <summary>
	/// Position in blinkingTrianglesIndexes of the next triangle to blink. It wraps to 0 after the
	/// last one.
	/// </summary>
	private int currentBlinkIndex;
	private int[] blinkingTrianglesIndexes;

	private int[] correctTrianglesIndexes;

	/// <summary>
	/// The final answer: the triangles that must be pressed once step two has applied its removals.
	/// </summary>
	private List<int> correctTriangles;

	private Module myModule;
	private MainCover cover;
	private MainBattery battery;
	private MainSerialNumber serialNo;
	private DebugInfoPanel infoPanel;

	void Start()
	{
		myModule = GetComponent<Module>();
		cover = FindObjectOfType<MainCover>();
		battery = FindObjectOfType<MainBattery>();
		serialNo = FindObjectOfType<MainSerialNumber>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();

		if (myModule.isRandomlyGenerated)
		{
			RandomSetup();
		}
		else if (!myModule.isRandomlyGenerated)
		{
			NonRandomSetup(myModule.exampleIndex);
		}
	}

	void RandomSetup()
	{
		int rando = Random.Range(0, blinkingTrianglesSets.Length);
		myModule.exampleIndex = rando; 
		string blinkingTrianglesList = blinkingTrianglesSets[rando];
		blinkingTrianglesIndexes = MyTools.ConvertStringArrayToInt(blinkingTrianglesList.Split(','));

		EstablishCorrectAnswerStepOne();

		ShuffleBlinkOrder();
		// Starts the blink chain after the minimum interval. Each BlinkNext call schedules the
		// next one.
		Invoke("BlinkNext", blinkIntervalMin);
	}

	void NonRandomSetup(int exampleIndex)
	{
		if (exampleIndex >= blinkingTrianglesSets.Length)
		{
			exampleIndex = 0;
			myModule.exampleIndex = 0;
		}
		string blinkingTrianglesList = blinkingTrianglesSets[exampleIndex];
		blinkingTrianglesIndexes = MyTools.ConvertStringArrayToInt(blinkingTrianglesList.Split(','));

		EstablishCorrectAnswerStepOne();

		ShuffleBlinkOrder();
		Invoke("BlinkNext", blinkIntervalMin);
	}

	void EstablishCorrectAnswerStepOne()
	{
		if (cover.CoverTypeIndex == 0 || cover.CoverTypeIndex == 2 || cover.CoverTypeIndex == 4) //zip, panel9, panel5 - whit rule
		{
			// This shares the blink array itself. ShuffleBlinkOrder reorders it later, but the
			// list built below copies the values first, and only membership matters.
			correctTrianglesIndexes = blinkingTrianglesIndexes;
		}
		else // purple, binary, opaque - black rule / inverse correct answer
		{
			// Takes the complement within 0 to 7. For example, blinking 1,3,5 gives 0,2,4,6,7.
			correctTrianglesIndexes = new int[8 - blinkingTrianglesIndexes.Length];

			int indexForNextElement = 0;
			for (int i = 0; i < 8; i++)
			{
				if (!MyTools.IsThisValueInArray(i, blinkingTrianglesIndexes))
				{
					correctTrianglesIndexes[indexForNextElement] = i;
					indexForNextElement++;
				}
			}
		}
		// Copied into a list so step two can remove entries from it.
		correctTriangles = new List<int>(correctTrianglesIndexes);
		EstablishCorrectAnswerStepTwo();
	}

	void EstablishCorrectAnswerStepTwo()
	{
		if (battery.batteryTypeIndex == 2 || battery.batteryTypeIndex == 3) //Duo 9V, quad 9V
		{
			// List.Remove drops the value if it is present and does nothing otherwise, so each
			// rule works on its own. Battery type 3 removes both 0 and 4.
			correctTriangles.Remove(0);
		}
		if (battery.batteryTypeIndex == 3 || battery.batteryTypeIndex == 4) //Quad 9V, Ntvs
		{
			correctTriangles.Remove(4);
		}
		if (serialNo.serialNoIndex == 3 || serialNo.serialNoIndex == 4) // r  0-9 l 1, r a-z l 0
		{
			correctTriangles.Remove(2);
		}
		if (serialNo.serialNoIndex == 4) //r 0-9 l 1
		{
			correctTriangles.Remove(6);
		}

		if (infoPanel != null)
		{
			string debugInfo = name + ", EXAMPLE: " + myModule.exampleIndex.ToString() + " / triangles to press: " + PrintIntList(correctTriangles);
			infoPanel.UpdateModuleInfo(transform.parent.name, debugInfo);
		}
	}

	public void LedTimerEnded()
	{
		if (AreAllAndOnlyRequiredTrianglesPressed())
		{
			myModule.ResolveDisarm(true);
		}
		else
		{
			myModule.ResolveDisarm(false);

			// Only in toggle mode do triangles stay pressed, so a failed attempt releases them all
			// here.
			if (AppModel.Instance.NoOfInputSources() == 1)
			{
				for (int j = 0; j < triangles.Length; j++)
				{
					triangles[j].SetInactive();
				}
			}
		}
	}

	bool AreAllAndOnlyRequiredTrianglesPressed()
	{
		// Checks exactly the first eight triangles, so the triangles array needs at least eight.
		// It fails on a pressed triangle that is not required or a required triangle that is not
		// pressed.
		for (int j = 0; j < 8; j++)
		{
			if (triangles[j].isPressed)
			{
				if (!correctTriangles.Contains(j)) return false;
			}
			else if (!triangles[j].isPressed && correctTriangles.Contains(j))
			{
				return false;
			}
		}
		return true;
	}

	void BlinkNext()
	{
		triangles[blinkingTrianglesIndexes[currentBlinkIndex]].Blink();
		if (currentBlinkIndex < blinkingTrianglesIndexes.Length - 1)
		{
			currentBlinkIndex++;
		}
		else
		{
			currentBlinkIndex = 0;
			// After a full pass the order is reshuffled, so each pass blinks every set triangle
			// once, in a new order.
			ShuffleBlinkOrder();
		}
		// Reschedules itself after a random float delay between min and max. The chain ends only
		// through CancelInvoke in SetDisarmed.
		Invoke("BlinkNext", Random.Range(blinkIntervalMin, blinkIntervalMax));
	}

	void ShuffleBlinkOrder()
	{
		// A Fisher-Yates shuffle. The integer Range upper bound is exclusive, so passing i + 1
		// lets an element stay in place.
		for (int i = blinkingTrianglesIndexes.Length - 1; i > 0; i--)
		{
			int tmp = blinkingTrianglesIndexes[i];
			int newPosition = Random.Range(0, i + 1);
			blinkingTrianglesIndexes[i] = blinkingTrianglesIndexes[newPosition];
			blinkingTrianglesIndexes[newPosition] = tmp;
		}
	}

	public void TrianglePressed()
	{
		// Only an armed module starts the timer. The timer ignores calls while it is already
		// running, so later presses do not restart it.
		if (myModule.isArmed)
		{
			ledTimer.StartLedTimer(timeToInputCorrectLayout);
		}
	}

	string PrintIntArray(int[] array)
	{
		string arrayReadable = string.Empty;
		for (int i = 0; i < array.Length; i++)
		{
			arrayReadable += array[i].ToString() + " ";
		}
		return arrayReadable;
	}

	/// <summary>
	/// Joins the values with a trailing space after each one, so 0, 2, 6 becomes "0 2 6 ".
	/// </summary>
	string PrintIntList(List<int> list)
	{
		string listReadable = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			listReadable += list.ElementAt(i).ToString() + " ";
		}
		return listReadable;
	}

	public void SetDisarmed()
	{
		CancelInvoke("BlinkNext");
	}
}
