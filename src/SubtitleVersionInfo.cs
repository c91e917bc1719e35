/*
 * At Start, looks up the translation of personalVersionRootKey and hands it to
 * MenuElementDecipher.RevealText on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class SubtitleVersionInfo : MonoBehaviour
{

    public string personalVersionRootKey;
    public string proVersionRootKey;

    void Start ()
    {
        string versionText = LanguageManager.Instance.GetTextValue(personalVersionRootKey);
        GetComponent<MenuElementDecipher>().RevealText(versionText);	
	}
}
