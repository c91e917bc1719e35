/*
 * Holds one module's prefab load path, difficulty flag and translation key; the constructor copies
 * its three arguments into settable properties.
 */
using UnityEngine;

public class ModuleDeffinition{

	public ModuleDeffinition (string _loadPath, ModuleDifficultyFlag _diffFlag, string _translationKey)
    {
        LoadPath = _loadPath;
        ModuleDifficulty = _diffFlag;
        ModuleNameTranslationKey = _translationKey;
    }
    
    public string LoadPath { get; set; }
    public ModuleDifficultyFlag ModuleDifficulty { get; set; }
    public string ModuleNameTranslationKey { get; set; }
}
