/*
 * In Awake, destroys its label and then deactivates and destroys its own GameObject.
 * ActionTriggered, the message StandardButton sends, flips a flag, swaps the two images, sets
 * QualitySettings.vSyncCount to 1 or 0 and stores the choice through PrefsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSyncToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject _myLabel;
    [SerializeField]
    private Image _enabledImage;
    [SerializeField]
    private Image _disabledImage;

    private bool _isVSyncEnabled;

    private void Awake()
    {
        Destroy(_myLabel);
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    private void ActionTriggered()
    {
        // The flag starts false on every load, so the first call always turns vsync on.
        _isVSyncEnabled = !_isVSyncEnabled;

        if (_isVSyncEnabled)
        {
            _disabledImage.enabled = false;
            _enabledImage.enabled = true;
            QualitySettings.vSyncCount = 1;
            Debug.Log("VSYNC enabled");
            PrefsManager.SetVSyncEnabled(true);
        }
        else
        {
            _disabledImage.enabled = true;
            _enabledImage.enabled = false;
            QualitySettings.vSyncCount = 0;
            PrefsManager.SetVSyncEnabled(false);
            Debug.Log("VSYNC disabled");
        }
    }
}
