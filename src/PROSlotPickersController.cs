/*
 * Manages the custom-game slot pickers over a list whose entry 0 is a "random" placeholder,
 * followed by every module for the version state. All pickers start on the placeholder, and the
 * first three slots are unlocked. The arrow handlers move a picker through the list and skip any
 * module another slot already shows. The placeholder may sit in any number of slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class PROSlotPickersController : MonoBehaviour {

    public PROSlotPicker[] slotPickers;

    private List<ModuleDeffinition> allModules;

    void Start() {

        allModules = new List<ModuleDeffinition>();
        allModules.Add(new ModuleDeffinition("random", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_RANDOM"));
        allModules.AddRange(ModuleDefinitions.ModuleListForVersionState(true));

        foreach(var p in slotPickers) {
            p.SetUpPicker(allModules[0]);
        }

        SetAvailableSlots(3);
    }

  


    /// <summary>
    /// Moves forward and wraps to the placeholder past the last entry. With random, A, B, C and
    /// another slot on B, a picker on A skips B and lands on C, while one on C wraps to random.
    /// </summary>
    public void SlotOptionUp(PROSlotPicker picker) {
        int indexOfModule = allModules.IndexOf(picker.currentModule);

        if(indexOfModule + 1>= allModules.Count) {
            picker.DisplayModule(allModules[0]);
        } else {

            int index = 1;
            bool emptyPicker;
            ModuleDeffinition moduleToPick;

            do {
                emptyPicker = true;

                // Running off the end while skipping taken modules also falls back to the
                // placeholder.
                if(indexOfModule + index >= allModules.Count) {
                    moduleToPick = allModules[0];
                    break;
                }

                moduleToPick = allModules[indexOfModule + index];

                if(moduleToPick == allModules[0])
                    break;

                foreach(var p in slotPickers) {
                    if(p.currentModule == moduleToPick) {
                        index++;
                        emptyPicker = false;
                        break;
                    }
                }
            } while(!emptyPicker);

            picker.DisplayModule(moduleToPick);
        }
       

    }

    /// <summary>
    /// Moves backward; from the placeholder it starts at Count, so the first candidate is the last
    /// module. With random, A, B, C and C taken elsewhere, a picker on random gets B.
    /// </summary>
    public void SlotOptionDown(PROSlotPicker picker) {
        int indexOfModule = allModules.IndexOf(picker.currentModule);

        if(indexOfModule == 0)
            indexOfModule = allModules.Count;

        int index = 1;
        bool emptyPicker;
        ModuleDeffinition moduleToPick;

        do {
            emptyPicker = true;

           
            moduleToPick = allModules[indexOfModule - index];//at worst picks random again

            // Reaching index 0 ends the search, since the placeholder may be shared.
            if(moduleToPick == allModules[0])
                break;

            foreach(var p in slotPickers) {
                if(p.currentModule == moduleToPick) {
                    index++;
                    emptyPicker = false;
                    break;
                }
            }
        } while(!emptyPicker);

        picker.DisplayModule(moduleToPick);
    }

    /// <summary>
    /// Accepts 3, 4 or 6, and locked slots are reset to the placeholder. Any other count changes
    /// nothing; 3 or 4 need slots 0 to 5 to exist.
    /// </summary>
    public void SetAvailableSlots(int noOfSlots) {

        if(noOfSlots == 3) {
            for(int i = 0; i < 3; i++) {
                slotPickers[i].SetUnlocked();
            }
            for(int i = 3; i < 6; i++) {
                slotPickers[i].SetLocked(allModules[0]);
            }
        } else if(noOfSlots == 4) {
            for(int i = 0; i < 4; i++) {
                slotPickers[i].SetUnlocked();
            }
            for(int i = 4; i < 6; i++) {
                slotPickers[i].SetLocked(allModules[0]);
            }
        } else if(noOfSlots == 6) {
            foreach(var picker in slotPickers) {
                picker.SetUnlocked();
            }
        }
    }
}
