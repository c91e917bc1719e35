/*
 * Picks which puzzle modules fill a bomb's slots. PullModulesForSlots first asks
 * ModuleListForVersionState for the modules the current version state allows and stores them in
 * the static modulesList. It then splits them into shuffled beginner, normal and expert pools and
 * takes modules from those pools according to AppState's current difficulty and the slot count.
 * When a pool is too short, or the difficulty is not handled, it falls back to the complete
 * twelve-module list regardless of version state. The chosen list is shuffled once more before
 * being returned.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ModuleDefinitions : MonoBehaviour {

    /// <summary>
    /// Shared static copy of the version-gated list from the latest PullModulesForSlots call; each
    /// call replaces it, and it stays empty until the first call.
    /// </summary>
    public static List<ModuleDeffinition> modulesList = new List<ModuleDeffinition>(6);

    public static List<ModuleDeffinition> PullModulesForSlots(int noOfSlots)
    {
        List<ModuleDeffinition> result = new List<ModuleDeffinition>(6);

        // Passing false applies the version gate. For example, FreeNoReview yields only the three
        // beginner modules, so the normal and expert pools below end up empty.
        modulesList = ModuleListForVersionState(false);
        List<ModuleDeffinition> begginerList = modulesList.FindAll(x => x.ModuleDifficulty == ModuleDifficultyFlag.Begginer);
        MyTools.ShuffleInPlace(begginerList);
        // Modules flagged None are pooled with Normal ones. With the full list this pool holds
        // seven modules, the expert pool two and the beginner pool three.
        List<ModuleDeffinition> normalList = modulesList.FindAll(x => x.ModuleDifficulty == ModuleDifficultyFlag.None || x.ModuleDifficulty == ModuleDifficultyFlag.Normal);
        MyTools.ShuffleInPlace(normalList);
        List<ModuleDeffinition> expertList = modulesList.FindAll(x => x.ModuleDifficulty == ModuleDifficultyFlag.Expert);
        MyTools.ShuffleInPlace(expertList);

        // Beginner and Normal modes take the first noOfSlots entries of their shuffled pool,
        // giving a random pick without repeats. Example: full list, Beginner, 4 slots finds only 3
        // beginner modules and falls back to all twelve.
        if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Begginer) {
            if (begginerList.Count >= noOfSlots)
            {
                for (int i = 0; i < noOfSlots; i++)
                {
                    result.Add(begginerList[i]);
                }
            }
            else
            {
                // The fallback skips the version gate and returns every module, so the result can
                // be longer than noOfSlots.
                result.AddRange(ModuleListForVersionState(true));
                if (Debug.isDebugBuild) Debug.LogWarning("Too little modules with selected difficulty. This should not occur! Returning full list");
            }
        }
        else if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Normal)
        {
            if(normalList.Count >= noOfSlots)
            {
                for (int i = 0; i < noOfSlots; i++)
                {
                    result.Add(normalList[i]);
                }
            }
            else
            {
                result.AddRange(ModuleListForVersionState(true));
                if (Debug.isDebugBuild) Debug.LogWarning("Too little modules with selected difficulty. This should not occur! Returning full list");
            }
        }
        else if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Challenge)
        {
            // Challenge and Expert rely on indexing past the end of a short pool: the exception is
            // caught below and triggers the full-list fallback. Example: FreeWithReview has two
            // normal modules, so normalList[2] throws for every Challenge layout.
            try
            {
                // Only 3, 4 and 6 slots have a layout; any other count adds nothing and the method
                // returns an empty list.
                if (noOfSlots == 3)
                {
                    result.Add(normalList[0]);
                    result.Add(normalList[1]);
                    result.Add(normalList[2]);
                }
                else if (noOfSlots == 4)
                {
                    result.Add(normalList[0]);
                    result.Add(normalList[1]);
                    result.Add(normalList[2]);
                    result.Add(expertList[0]);
                }
                else if (noOfSlots == 6)
                {
                    result.Add(normalList[0]);
                    result.Add(normalList[1]);
                    result.Add(normalList[2]);
                    result.Add(normalList[3]);
                    result.Add(normalList[4]);
                    result.Add(expertList[0]);
                }
            }
            catch (Exception e)
            {
                result.AddRange(ModuleListForVersionState(true));
                if (Debug.isDebugBuild) Debug.LogWarning(e.ToString() + "Too little modules with selected difficulty. This should not occur! Returning full list");
            }
            
        }
        else if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Expert)
        {
            try
            {
                // Compared with Challenge, Expert mode swaps one normal module for an expert one
                // at 3 and 6 slots; at 4 slots both modes pick the same mix.
                if (noOfSlots == 3)
                {
                    result.Add(normalList[0]);
                    result.Add(normalList[1]);
                    result.Add(expertList[0]);
                }
                else if (noOfSlots == 4)
                {
                    result.Add(normalList[0]);
                    result.Add(normalList[1]);
                    result.Add(normalList[2]);
                    result.Add(expertList[0]);
                }
                else if (noOfSlots == 6)
                {
                    result.Add(normalList[0]);
                    result.Add(normalList[1]);
                    result.Add(normalList[2]);
                    result.Add(normalList[3]);
                    result.Add(expertList[0]);
                    result.Add(expertList[1]);
                }
            }
            catch (Exception e)
            {
                result.AddRange(ModuleListForVersionState(true));
                if (Debug.isDebugBuild) Debug.LogWarning(e.ToString() + "Too little modules with selected difficulty. This should not occur! Returning full list");
            }
        }
        else
        {
            // Reached for any ModulesDifficulty value not handled above.
            if (Debug.isDebugBuild) Debug.Log("Correct difficulty not found. Returning all modules");
            result.AddRange(ModuleListForVersionState(true));
        }

        // Picks were added normal-first and expert-last, so this shuffle keeps expert modules from
        // always landing in the final slots.
        MyTools.ShuffleInPlace(result);
        return result;
    }

    /// <summary>
    /// Builds fresh lists on every call and returns one of them, so callers can shuffle or change
    /// the result without affecting later calls. Passing true skips the version check and returns
    /// all twelve modules.
    /// </summary>
    public static List<ModuleDeffinition> ModuleListForVersionState(bool overrideToFull)
    {
        List<ModuleDeffinition> fullList = new List<ModuleDeffinition> {
            new ModuleDeffinition("_Prefabs/ModuleType1", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_01_3_BLINKING_BUTTONS"),
            new ModuleDeffinition("_Prefabs/ModuleType2", ModuleDifficultyFlag.Expert, "1_MODULE_NAME_02_5_LETTER_CODE"),
            new ModuleDeffinition("_Prefabs/ModuleType3", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_03_PIZZA"),
            new ModuleDeffinition("_Prefabs/ModuleType4", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_04_4_ROTATING_DISCS"),
            new ModuleDeffinition("_Prefabs/ModuleType5", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_05_15_BUTTONS_AND_LIGHT"),
            new ModuleDeffinition("_Prefabs/ModuleType6", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_06_TRAP_MODULE"),
            new ModuleDeffinition("_Prefabs/ModuleType7", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_07_WIRES"),
            new ModuleDeffinition("_Prefabs/ModuleType8", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_08_ELECTRIC_LOCKS"),
            new ModuleDeffinition("_Prefabs/ModuleType9", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_09_TRIPPLE_SAFE"),
            new ModuleDeffinition("_Prefabs/ModuleType10", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_10_24_DOTS"),
            new ModuleDeffinition("_Prefabs/ModuleType11", ModuleDifficultyFlag.Expert, "1_MODULE_NAME_11_3_KNOBS"),
            new ModuleDeffinition("_Prefabs/ModuleType12", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_12_MUSIC_SYMBOLS")
        };
        // FreeNoReview and any other version state without a case get only these three beginner
        // modules.
        List<ModuleDeffinition> freeList = new List<ModuleDeffinition> {
            new ModuleDeffinition("_Prefabs/ModuleType7", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_07_WIRES"),
            new ModuleDeffinition("_Prefabs/ModuleType9", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_09_TRIPPLE_SAFE"),
            new ModuleDeffinition("_Prefabs/ModuleType12", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_12_MUSIC_SYMBOLS"),
        };
        // FreeWithReview adds two normal modules to the beginner three, giving five.
        List<ModuleDeffinition> freeListRated = new List<ModuleDeffinition> {
            new ModuleDeffinition("_Prefabs/ModuleType7", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_07_WIRES"),
            new ModuleDeffinition("_Prefabs/ModuleType9", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_09_TRIPPLE_SAFE"),
            new ModuleDeffinition("_Prefabs/ModuleType12", ModuleDifficultyFlag.Begginer, "1_MODULE_NAME_12_MUSIC_SYMBOLS"),
            new ModuleDeffinition("_Prefabs/ModuleType6", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_06_TRAP_MODULE"),
            new ModuleDeffinition("_Prefabs/ModuleType10", ModuleDifficultyFlag.Normal, "1_MODULE_NAME_10_24_DOTS"),
        };

        if (overrideToFull) return fullList;
        switch (AppModel.Instance.CurrentVersionState())
        {
            case VersionState.FreeNoReview:
                return freeList;
            case VersionState.FreeWithReview:
                return freeListRated;
            case VersionState.FullUnlocked:
                return fullList;
            default:
                return freeList;
        }

    }
}
