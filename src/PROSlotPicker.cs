/*
 * One slot of the custom-game picker: it holds the module it shows and reveals that module's
 * translated name through a MenuElementDecipher child. It forwards arrow presses to the
 * PROSlotPickersController and can be dimmed and locked. SetUpPicker must run first, since it
 * fetches the label and controller the other methods use.
 */
using UnityEngine;
using SmartLocalization;
using TMPro;
using UnityEngine.UI;

public class PROSlotPicker : MonoBehaviour {


    public TextMeshProUGUI myValueLabel;
    public TextMeshProUGUI mySlotLabel;

    public UnLockableButton leftArrow;
    public UnLockableButton rightArrow;

    [HideInInspector] public ModuleDeffinition currentModule;

    private MenuElementDecipher myText;
    private PROSlotPickersController myController;

    public void SetUpPicker(ModuleDeffinition _currentModule) {
        myText = GetComponentInChildren<MenuElementDecipher>();
        currentModule = _currentModule;
        myText.RevealText(LanguageManager.Instance.GetTextValue(currentModule.ModuleNameTranslationKey));

        myController = FindObjectOfType<PROSlotPickersController>();
    }

    public void OptionDown() {
        myController.SlotOptionDown(this);
    }

    public void OptionUp() {
        myController.SlotOptionUp(this);
    }

    public void DisplayModule(ModuleDeffinition _newModule) {
        currentModule = _newModule;
        myText.RevealText(LanguageManager.Instance.GetTextValue(currentModule.ModuleNameTranslationKey));
    }

    public void SetLocked(ModuleDeffinition _randomModuleValue) {
        // Reveals again only when the module changes, so a slot already showing it does not replay
        // the decipher animation.
        if(currentModule != _randomModuleValue) {
            currentModule = _randomModuleValue;
            myText.RevealText(LanguageManager.Instance.GetTextValue(currentModule.ModuleNameTranslationKey));
        }
        // Locked slots keep their colour at 40% opacity; SetUnlocked restores full opacity.
        myValueLabel.color = new Color(myValueLabel.color.r, myValueLabel.color.g, myValueLabel.color.b, 0.4f);
        mySlotLabel.color = new Color(mySlotLabel.color.r, mySlotLabel.color.g, mySlotLabel.color.b, 0.4f);

        leftArrow.SetLocked();
        rightArrow.SetLocked();
    }

    public void SetUnlocked() {
        myValueLabel.color = new Color(myValueLabel.color.r, myValueLabel.color.g, myValueLabel.color.b, 1f);
        mySlotLabel.color = new Color(mySlotLabel.color.r, mySlotLabel.color.g, mySlotLabel.color.b, 1f);

        leftArrow.SetUnlocked();
        rightArrow.SetUnlocked();
    }
}
