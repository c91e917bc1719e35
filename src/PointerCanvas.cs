/*
 * Sizes the pointer canvas to the screen, while Awake removes the whole object.
 */
using UnityEngine;
using UnityEngine.UI;


public class PointerCanvas : MonoBehaviour
{
    private Vector2 res;
    private CanvasScaler cs;


    void Awake() {
        // We wont need this in this game. Destroy it
        Destroy (gameObject);
    }

    /// <summary>
    /// Sets the CanvasScaler reference resolution to Screen.width × Screen.height, skips it when no
    /// scaler is found, and logs the new value only in debug builds.
    /// </summary>
    private void SetUpResolution() {
        if (cs == null) {
            cs = GetComponent<CanvasScaler> ();
        }

        res = new Vector2 (Screen.width, Screen.height);
        if (cs != null) {
            cs.referenceResolution = res;
        }

        if (Debug.isDebugBuild) {
            Debug.Log("Pointer - new resolution set: " + res);
        }
    }
}
