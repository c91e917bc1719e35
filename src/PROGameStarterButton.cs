/*
 * Starts an unranked custom game from the slot pickers. On the triggered action it stores time and
 * module difficulty in AppState and records the scene to load. It then removes the menu sketch
 * background, builds the custom module list and loads the loading scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class PROGameStarterButton : MonoBehaviour {

    [Header("References")]
    public PROSlotPickersController pickersController;

    [Header("Setup")]
    public TimeDifficulty timeDifficultyToSet;
    public string sceneName;

    void ActionTriggered() {
        SetModuleDifficulty();
        SetTimeDifficulty();
        AppState.Instance.isRankedGame = false;
        AppState.Instance.sceneToLoad = sceneName;

        MenuBackgroundSketches sketchesObj = FindObjectOfType<MenuBackgroundSketches>();
        if(sketchesObj != null)
            Destroy(sketchesObj.gameObject);

        

        SaveCustomModules();

        LevelManager.Instance.LoadLevel("01h_LoadingScene");
    }

    void SetModuleDifficulty() {
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Normal;
        if(Debug.isDebugBuild)
            Debug.Log("Module difficulty set to " + AppState.Instance.currentModuleDifficulty.ToString() + ", but custom list will be used anyway");
    }

    void SetTimeDifficulty() {
        AppState.Instance.currentTimeDifficulty = timeDifficultyToSet;
        if(Debug.isDebugBuild)
            Debug.Log("Time difficulty set to " + AppState.Instance.currentTimeDifficulty.ToString());
    }

    /// <summary>
    /// Picked modules come first in slot order and are removed from the full list; whatever remains
    /// is shuffled and appended. Slots A, random, B over modules A B C D give A, B, then C and D in
    /// random order.
    /// </summary>
    void SaveCustomModules() {
        AppState.Instance.customModulesList.Clear();

        List<ModuleDeffinition> moduleListToUse = ModuleDefinitions.ModuleListForVersionState(true);

        var pickers = pickersController.slotPickers;
        for(int i = 0; i < pickers.Length; i++) {
            PROSlotPicker picker = pickers[i];
            if(picker.currentModule.LoadPath != "random") {
                AppState.Instance.customModulesList.Add(picker.currentModule);

                ModuleDeffinition thisModule = moduleListToUse.Find(x => x.LoadPath == picker.currentModule.LoadPath);
                moduleListToUse.Remove(thisModule);
            }
        }

        moduleListToUse.ShuffleInPlace();

        AppState.Instance.customModulesList.AddRange(moduleListToUse);

        AppState.Instance.useCustomModules = true;
    }

}
