/*
 * Logs a fixed Android build message at start, in debug builds only.
 */
using UnityEngine;

public class PlatformDefinitions : MonoBehaviour {

    void Start()
    {
        if(Debug.isDebugBuild) Debug.Log("Build for Android");
    }

}
