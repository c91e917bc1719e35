/*
 * Cycles a menu option through module counts of 3, 4 and 6, shows the chosen count, and maps it to
 * a game scene name. Start and every step up or down push that scene name into whichever start
 * buttons are assigned, so they always hold the scene for the count on screen. Only the arrow
 * steps tell the slot pickers controller how many slots are available.
 */
using UnityEngine;

public class CustomNoOfModulesPicker : MonoBehaviour {

    public MenuElementDecipher myText;
    private int optionsIndex = 0;
    /// <summary>
    /// The order here sets the cycle: index 0 is 3, so the picker opens on 3 modules and its
    /// matching scene.
    /// </summary>
    private int[] options = new int[3] { 3, 4, 6 };
    public string currentSceneSelected;

    public PROSlotPickersController pickersController;

    public GameStarterButton startButton;
    public PROGameStarterButton proStartButton;

	void Start ()
    {
        DisplayCurrentOption();
        UpdateSceneName(options[optionsIndex]);
	}

    public void OptionDown()
    {
        optionsIndex--;
        // Wraps below zero to the last entry, so stepping down from 3 shows 6.
        if (optionsIndex < 0)
        {
            optionsIndex = options.Length - 1;
        }
        DisplayCurrentOption();
        UpdateSceneName(options[optionsIndex]);
        if(pickersController != null)
        {
            pickersController.SetAvailableSlots(options[optionsIndex]);
        }
    }

    public void OptionUp()
    {
        optionsIndex++;
        if(optionsIndex >= options.Length)
        {
            optionsIndex = 0;
        }

        DisplayCurrentOption();
        UpdateSceneName(options[optionsIndex]);
        if (pickersController != null)
        {
            pickersController.SetAvailableSlots(options[optionsIndex]);
        }
    }

    private void DisplayCurrentOption()
    {
        myText.RevealText(options[optionsIndex].ToString());
    }

    /// <summary>
    /// Any count other than 3, 4 or 6 falls back to the 3-module scene, and each start button is
    /// skipped when it is not assigned.
    /// </summary>
    private void UpdateSceneName(int noOfModules)
    {
        if(noOfModules == 3)
        {
            currentSceneSelected = "02a_MainNormal";
        }
        else if(noOfModules == 4)
        {
            currentSceneSelected = "02b_MainChallange";
        }
        else if(noOfModules == 6)
        {
            currentSceneSelected = "02c_MainExpert";
        }
        else
        {
            currentSceneSelected = "02a_MainNormal";
        }

        if(startButton != null)
        {
            startButton.sceneName = currentSceneSelected;
        }
        if(proStartButton != null)
        {
            proStartButton.sceneName = currentSceneSelected;
        }
    }
}
