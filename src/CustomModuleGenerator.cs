/*
 * Builds a row of slot pickers for a chosen slot count and turns the selected dropdown values into
 * the app's custom module list. Rebuilding destroys the earlier rows first; saving clears and
 * refills the list, switches custom modules on and shows a message for four seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CustomModuleGenerator : MonoBehaviour
{

	public GameObject slotPickers;
	public GameObject dropdownsPrefab;
	public Text infoText;

	private List<Dropdown> typeDropdowns = new List<Dropdown>();

	public void UpdateNoOfSlots(int noOfSlots)
	{
		foreach (Dropdown dropdown in typeDropdowns)
		{
			// Each row is removed through its dropdown's parent object, and the list is then
			// emptied so that saving only sees the new rows.
			Destroy (dropdown.transform.parent.gameObject);
		}
		typeDropdowns.Clear ();

		for (int i = 0; i < noOfSlots; i++)
		{
			GameObject newDropdown = Instantiate (dropdownsPrefab);
			newDropdown.transform.SetParent (slotPickers.transform, false);
			var dropBehaviour = newDropdown.GetComponent<DebugSlotPickersBehaviour> ();
			// Slots are labelled from 1, so the first row shows slot 1.
			dropBehaviour.SetTextLabels (i + 1);
			typeDropdowns.Add (dropBehaviour.typeDropdown);
		}
	}

	public void SaveCustomModules()
	{
		AppState.Instance.customModulesList.Clear ();

		List<ModuleDeffinition> possibleModules = ModuleDefinitions.ModuleListForVersionState (true);
		for (int i = 0; i < typeDropdowns.Count; i++)
		{
			// Dropdown value 0 picks a random module; any value n picks entry n-1, so option 2
			// selects the second module.
			if (typeDropdowns [i].value == 0)
			{
				AppState.Instance.customModulesList.Add (possibleModules[Random.Range(0, possibleModules.Count)]);
			}
			else if(typeDropdowns [i].value != 0)
			{
				AppState.Instance.customModulesList.Add (possibleModules[typeDropdowns [i].value - 1]);
			}
		}

		AppState.Instance.useCustomModules = true;

		infoText.text = "Modules saved. You can click start now...";
		// ResetInfoText is invoked by name after four seconds to clear the message.
		Invoke ("ResetInfoText", 4.0f);
	}

	private void ResetInfoText()
	{
		infoText.text = string.Empty;
	}
}
