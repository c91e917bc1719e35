/*
 * Shows the stored lifetime totals of saved and lost civilians, each revealed as text through its
 * own decipher label when the object starts.
 */
using UnityEngine;

public class CivilianInfoDisplay : MonoBehaviour {

    public MenuElementDecipher savedCiviliansLabed;
    public MenuElementDecipher lostCiviliansLabel;

    #region Initial setup
    void Start()
    {
        ShowScores();
    }

    void ShowScores()
    {
        string saved = PrefsManager.GetTotalSavedCivilians().ToString();
        savedCiviliansLabed.RevealText(saved);

        string lost = PrefsManager.GetTotalLostCivilians().ToString();
        lostCiviliansLabel.RevealText(lost);
    }
    #endregion

}
