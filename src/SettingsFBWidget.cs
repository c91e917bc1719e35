using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using TMPro;

public class SettingsFBWidget : MonoBehaviour {

    public GameObject connectedState;
    public GameObject disconnectedState;

    //used to translate and set version of the label when widget enabled
    public MenuElementDecipher connectedAsLabel;
    public MenuElementDecipher disconectLabel;
    public MenuElementDecipher connectLabel;
    public MenuElementDecipher disconnectedLabel;//separte from both since translation texts differ too greatly (can't be concatenated properly) and they override one another when interpolated as decyphering text
    public GameObject mainLabel;

    public string ConnectedAsTranslationKey = "1_SETTINGS_FACEBOOK_CONNECTED_AS";

    void Start() {
    }

    void FetchNameResult(bool resultSucceded, string name) {
        if(resultSucceded) {
            DisplayLoggedInState(name);
        } else {
            DisplayNonLoggedInState();
        }
    }

    void DisplayLoggedInState(string name) {
        disconnectedState.SetActive(false);
        connectedState.SetActive(true);

        string connectedAsText = LanguageManager.Instance.GetTextValue(ConnectedAsTranslationKey);

        connectedAsText = connectedAsText.Replace("#NAME#", name);
        connectedAsLabel.RevealText(connectedAsText);
        disconectLabel.RevealText();
    }

    void DisplayNonLoggedInState() {
        connectedState.SetActive(false);
        disconnectedState.SetActive(true);

        connectLabel.RevealText();
        disconnectedLabel.RevealText();
    }

    void OnDisable() {
    }

    void OnDestroy() {
    }


}
