/*
 * Locks or unlocks the three harder difficulty buttons to match the app's version state, in Awake
 * and again whenever the app regains focus. Both free states lock all three and differ only in
 * whether the optional rating button is shown.
 */
using UnityEngine;

public class StateHandler_Difficulty : MonoBehaviour {

    [Header("References")]
    public UnLockableButton challangeButton;
    public UnLockableButton expertButton;
    public UnLockableButton customDifficultyButton;
    public GameObject ratingButton;

    void Awake()
    {
        DisplayState(AppModel.Instance.CurrentVersionState());
    }

    public void DisplayState(VersionState state)
    {
        if(state == VersionState.FreeNoReview)
        {
            challangeButton.SetLocked();
            expertButton.SetLocked();
            customDifficultyButton.SetLocked();
            // The rating button may be unset; it shows in FreeNoReview and is hidden in
            // FreeWithReview.
            if(ratingButton != null) ratingButton.SetActive(true);
        }
        else if (state == VersionState.FreeWithReview)
        {
            challangeButton.SetLocked();
            expertButton.SetLocked();
            customDifficultyButton.SetLocked();
            if (ratingButton != null) ratingButton.SetActive(false);
        }
        else if (state == VersionState.FullUnlocked)
        {
            // FullUnlocked leaves the rating button as it was; any other state changes nothing.
            challangeButton.SetUnlocked();
            expertButton.SetUnlocked();
            customDifficultyButton.SetUnlocked();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus) DisplayState(AppModel.Instance.CurrentVersionState());
    }

}
