/*
 * Switches between the system cursor and a software pointer. Each action flips AppState's flag,
 * stores it through PrefsManager and swaps the on and off images. Awake removes the label and this
 * GameObject as soon as it loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoftwareCursorToggle : MonoBehaviour {

    [SerializeField] private GameObject _myLabel;
    [SerializeField] Image _enabledImage;
    [SerializeField] Image _disabledImage;

    void Awake() {
        Destroy(_myLabel);
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    void ActionTriggered() {
        if(AppState.Instance.IsSoftwareCursorEnabled == false) {
            _disabledImage.enabled = false;
            _enabledImage.enabled = true;

            AppState.Instance.IsSoftwareCursorEnabled = true;
            PrefsManager.SetSoftwareCursorEnabled(true);
            // The flag and preference change even without a CustomPointer; the visible cursors are
            // switched only when one exists.
            if(CustomPointer.Instance != null) {
                CustomPointer.Instance.SetPointerVisible(true);
                Cursor.visible = false;
                Debug.Log("Software Cursor enabled");
            }
        } else {
            _disabledImage.enabled = true;
            _enabledImage.enabled = false;

            AppState.Instance.IsSoftwareCursorEnabled = false;
            PrefsManager.SetSoftwareCursorEnabled(false);
            if(CustomPointer.Instance != null) {
                CustomPointer.Instance.SetPointerVisible(false);
                Cursor.visible = true;

                Debug.Log("Software Cursor disabled");
            }
        }
    }
}
