/*
 * Hides the full-version info button once the version state is FullUnlocked, checking in Awake and
 * on regaining focus; nothing here shows it again.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StateHandler_MainMenu : MonoBehaviour {

    [Header("References")]
    public GameObject aboutFullVersionButton;

    void Awake()
    {
        DisplayState();
    }

    public void DisplayState()
    {
        if (AppModel.Instance.CurrentVersionState() == VersionState.FullUnlocked)
        {
            aboutFullVersionButton.SetActive(false);
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus) DisplayState();
    }
}
