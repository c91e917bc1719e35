/*
 * Loads the 01g_CustomDifficultyWizzard scene through LevelManager when ActionTriggered runs.
 */
using UnityEngine;

public class CustomWizzardSceneLoader : MonoBehaviour {
    private void ActionTriggered()
    {
        LevelManager.Instance.LoadLevel("01g_CustomDifficultyWizzard");
    }
}
