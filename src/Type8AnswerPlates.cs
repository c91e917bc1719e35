/*
 * Answer input for the lock module. On Start it spawns the double-plate prefab when five or more
 * input sources are reported, otherwise the single-plate prefab. AnswerInput only acts while the
 * module is armed. It lights the LED, checks each north plate and its twin against
 * ModuleType8.correctSet, and resolves the disarm attempt as success or failure. The LED goes off
 * 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type8AnswerPlates : MonoBehaviour
{
	[Header("References")]
	public Animator LedAnimator;
	public Type8ContactPlate[] northPlates;
	public Module myModule;
    public ModuleType8 myModuleType;

	[Header("Prefabs")]
	public GameObject singlePlatePrefab;
	public GameObject doublePlatePregab;

	void Start ()
	{
		// Five or more sources use the double plate, whose controller only answers when all its
		// pads are held at once.
		if (AppModel.Instance.NoOfInputSources() >= 5)
		{
			SpawnContactPlate(true);
		}
		else
		{
			SpawnContactPlate(false);
		}
	}

	// Setup the input mechanism for the module
	private void SpawnContactPlate(bool isDobulePlate)
	{ 
		if (isDobulePlate)
		{
			GameObject platesHolder = Instantiate(doublePlatePregab, transform);
			// Resets the spawned holder to this object's origin at unit scale.
			platesHolder.transform.localPosition = Vector3.zero;
			platesHolder.transform.localScale = Vector3.one;
		}
		else if (!isDobulePlate)
		{
			GameObject platesHolder = Instantiate(singlePlatePrefab, transform);
			platesHolder.transform.localPosition = Vector3.zero;
			platesHolder.transform.localScale = Vector3.one;
		}

	}

	// Player responded to the module
	public void AnswerInput()
	{ 
		// Input while the module is not armed is ignored entirely, LED included.
		if (myModule.isArmed)
		{
			LedAnimator.SetBool("isOn", true);

			if (CorrectLocksOpen())
			{
				myModule.ResolveDisarm(true);
			}
			else
			{
				myModule.ResolveDisarm(false);
			}

			StartCoroutine(ResetLed());
		}
	}

	// Reset light 
	private IEnumerator ResetLed()
	{
		yield return new WaitForSeconds(1.5f);
		LedAnimator.SetBool("isOn", false);
	}

	// Check if contact plates response is correct
	private bool CorrectLocksOpen()
	{ 
		// Loops over northPlates, so correctSet must have at least that many entries.
		for (int i=0; i<northPlates.Length; i++)
		{
			// && binds tighter than ||, so a break lock fails if either plate of the pair is still
			// closed. A pass lock fails if either plate is broken. For example, correctSet[i]=0
			// with only the north plate broken returns false.
			if (myModuleType.correctSet[i] == 0 && !northPlates[i].lockBroken || myModuleType.correctSet[i] == 0 && !northPlates[i].myTwin.lockBroken)
			{
				return false;
			}
			else if (myModuleType.correctSet[i] == 1 && northPlates[i].lockBroken || myModuleType.correctSet[i] == 1 && northPlates[i].myTwin.lockBroken)
			{
				return false;
			}
		}

		return true;
	}
}
