/*
 * Labels one module slot's picker and fills its type dropdown with Random followed by every module
 * in the true-state module list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugSlotPickersBehaviour : MonoBehaviour {

    public Text typeText;
    public Dropdown typeDropdown;

    void Start()
    {
        typeDropdown.ClearOptions();
        typeDropdown.AddOptions(moduleOptions());
    }

    /// <summary>
    /// Called by DebugGenerateButton with a one-based number, so slot index 0 shows SLOT 1 TYPE:.
    /// </summary>
    public void SetTextLabels(int slotNumber)
    {
        typeText.text = "SLOT " + slotNumber + " TYPE:";
    }

    List<string> moduleOptions()
    {
        List<string> moduleOptions = new List<string>();
        moduleOptions.Add("Random");
        foreach (var item in ModuleDefinitions.ModuleListForVersionState(true))
        {
            // Paths are shown without the _Prefabs/ prefix; the order must match the list
            // DebugGenerateButton indexes into.
            moduleOptions.Add(item.LoadPath.Replace("_Prefabs/", string.Empty));
        }

        return moduleOptions;
    }
}
