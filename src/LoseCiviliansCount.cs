/*
 * Adds this round's civilian count to the stored lifetime lost-civilians total on start.
 */
using UnityEngine;

public class LoseCiviliansCount : MonoBehaviour {

	void Start () {
        int totalLoses = PrefsManager.GetTotalLostCivilians();
        PrefsManager.SetTotalLostCivilians(AppState.Instance.savedOrKilledCivilians + totalLoses);   

    }
}
