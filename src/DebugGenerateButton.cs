/*
 * Debug panel that rebuilds the play setup from parts chosen in dropdowns. Start finds the single
 * cover, battery, serial number, explosive, distraction and modules manager objects, spawns one
 * slot picker per module slot, and fills the four part dropdowns. GenerateNewModules then reads
 * every dropdown, regenerates each part, resets the manager, fills each slot and restarts the
 * timer and stress. In every dropdown index 0 means Random and index n selects item n-1 of the
 * list it was built from, so each option list must keep the order of its source array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugGenerateButton : MonoBehaviour {

    public GameObject slotPickers;
    public Dropdown coverDropdown, batteryDropdown, serialDropdown, explosiveDropdown;
    public GameObject dropdownsPrefab;
    /// <summary>
    /// One type dropdown per module slot, in slot order; list index i is passed as slot i to the
    /// modules manager.
    /// </summary>
    List<Dropdown> typeDropdowns = new List<Dropdown>();

    ModulesManager modulesManager;

    MainCover cover;
    MainBattery battery;
    MainSerialNumber serialNo;
    InitialExplosive initialExplosive;
    DistractionEffects distractionEff;

    void Start()
    {
        cover = FindObjectOfType<MainCover>();
        battery = FindObjectOfType<MainBattery>();
        serialNo = FindObjectOfType<MainSerialNumber>();
        initialExplosive = FindObjectOfType<InitialExplosive>();
        distractionEff = FindObjectOfType<DistractionEffects>();

        modulesManager = FindObjectOfType<ModulesManager>();
        // One picker per slot: with three slots, three pickers are created, labelled SLOT 1 to
        // SLOT 3.
        for (int i = 0; i < modulesManager.moduleSlots.Length; i++)
        {
            GameObject newPicker = Instantiate(dropdownsPrefab);
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent instead of its world transform.
            newPicker.transform.SetParent(slotPickers.transform, false);
            DebugSlotPickersBehaviour newPickerBehaviour = newPicker.GetComponent<DebugSlotPickersBehaviour>();

            newPickerBehaviour.SetTextLabels(i+1);
            typeDropdowns.Add(newPickerBehaviour.typeDropdown);
        }

        // Options are replaced rather than appended, so each list is Random at index 0 followed by
        // one entry per source item.
        coverDropdown.ClearOptions();
        coverDropdown.AddOptions(coverOptions());

        batteryDropdown.ClearOptions();
        batteryDropdown.AddOptions(batteryOptions());

        serialDropdown.ClearOptions();
        serialDropdown.AddOptions(serialNoOptions());

        explosiveDropdown.ClearOptions();
        explosiveDropdown.AddOptions(explosiveOptions());
    }

    public void GenerateNewModules()
    {
        // Index 0 is Random; any other value is shifted down by one, so option 3 picks covers[2].
        if (coverDropdown.value == 0)
        {
            cover.GenerateRandomCover();
        }
        else
        {
            cover.GenerateDebugCover(coverDropdown.value - 1);
        }

        if (batteryDropdown.value == 0)
        {
            battery.GenerateRandomBattery();
        }
        else
        {
            battery.GenerateDebugBattery(batteryDropdown.value - 1);
        }

        if (serialDropdown.value == 0)
        {
            serialNo.GenerateRandomSerialNumber();
        }
        else
        {
            serialNo.GenerateDebugSerialNumber(serialDropdown.value - 1);
        }

        if(explosiveDropdown.value == 0)
        {
            initialExplosive.GenerateRandomExplosive();
        }
        else
        {
            initialExplosive.GenerateDebugExplosive(explosiveDropdown.value - 1);
        }

        // The reset runs after all four parts are regenerated and before any slot is filled; slots
        // are then filled in slot order.
        modulesManager.ResetSituation();

        for (int i = 0; i < typeDropdowns.Count; i++)
        {
            if (typeDropdowns[i].value == 0)
            {
                modulesManager.GenerateRandomModule(i);
            }
            else if (typeDropdowns[i].value != 0)
            {
                // Uses the same true-state module list that DebugSlotPickersBehaviour builds its
                // options from, so dropdown value v loads the prefab of entry v-1 from Resources.
                modulesManager.GenerateDebugModule(i, Resources.Load(ModuleDefinitions.ModuleListForVersionState(true)[typeDropdowns[i].value - 1].LoadPath, typeof(GameObject)) as GameObject);
            }
        }

        modulesManager.SetStartingTimer();
        distractionEff.ResetStress();

        // Frees assets that nothing references any more once the new setup is built.
        Resources.UnloadUnusedAssets();
    }


    /// <summary>
    /// Random plus each cover's CoverName, in the order of cover.covers, which is the order
    /// GenerateDebugCover indexes.
    /// </summary>
    List<string> coverOptions()
    {
        List<string> coverOptions = new List<string>();
        coverOptions.Add("Random");

        var length = cover.covers.Length;
        for (int i = 0; i < length; i++)
        {
            coverOptions.Add(cover.covers[i].CoverName);
        }

        return coverOptions;
    }

    List<string> batteryOptions()
    {
        List<string> batteryOptions = new List<string>();
        batteryOptions.Add("Random");

        var length = battery.batteryPaths.Length;

        for (int i = 0; i < length; i++)
        {
            // Only the Batteries/ prefix is stripped for display, e.g. Batteries/Cell becomes
            // Cell; the stored paths are unchanged.
            batteryOptions.Add(battery.batteryPaths[i].Replace("Batteries/",string.Empty));
        }

        return batteryOptions;
    }

    List<string> serialNoOptions()
    {
        List<string> serialNoOpstions = new List<string>();
        serialNoOpstions.Add("Random");

        var length = serialNo.serialNumbers.Length;
        for (int i = 0; i < length; i++)
        {
            // Entries read as index and serial, e.g. 0 - ABC123, so the shown number is one less
            // than the dropdown value.
            serialNoOpstions.Add(i.ToString() + " - " + serialNo.serialNumbers[i]);
        }

        return serialNoOpstions;
    }

    List<string> explosiveOptions()
    {
        List<string> explosiveOptions = new List<string>();
        explosiveOptions.Add("Random");

        var length = initialExplosive.eplosivePrefabsPaths.Length;
        for (int i = 0; i < length; i++)
        {
            // Same index and name format, with the Explosives/ prefix removed from the prefab
            // path.
            explosiveOptions.Add(i.ToString() + " - " + initialExplosive.eplosivePrefabsPaths[i].Replace("Explosives/", string.Empty));
        }

        return explosiveOptions;
    }
}
