/*
 * Turns an arrow press into a language change: North calls LanguageUp, South calls LanguageDown,
 * and other directions do nothing.
 */
using UnityEngine;

public class SettingsLanguageArrow : MonoBehaviour {

    public ArrowDirection myDirection;
    public LanguagePicker myPicker;

    void ActionTriggered () {
		if(myDirection == ArrowDirection.North) {
            myPicker.LanguageUp();
        } else if(myDirection == ArrowDirection.South) {
            myPicker.LanguageDown();
        }
    }
}
