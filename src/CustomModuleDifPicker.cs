/*
 * Cycles through three bomb difficulty options, showing each localized label and pushing the
 * matching module difficulty to the start button and to its own public field. Start applies the
 * first option, so both targets hold a value before any arrow is pressed.
 */
using UnityEngine;
using SmartLocalization;

public class CustomModuleDifPicker : MonoBehaviour
{
	public MenuElementDecipher myText;
	public ModulesDifficulty currentModDiffSelected;
	public GameStarterButton startButton;

	private int		optionsIndex = 0;
	/// <summary>
	/// By index these keys map to Normal, Challenge and Expert in UpdateModDiff.
	/// </summary>
	private string[] options = 
	{
		"1_MENU_CUSTOM_DIFFICULTY_BOMB_EASY", //normal
		"1_MENU_CUSTOM_DIFFICULTY_BOMB_NORMAL", //hard
		"1_MENU_CUSTOM_DIFFICULTY_BOMB_HARD" //expert
	};

	private void Start()
	{
		DisplayCurrentOption ();
		UpdateModDiff ();
	}

	public void OptionDown()
	{
		// Wraps around: going down from 0 gives 2, and going up from 2 gives 0.
		optionsIndex--;
		if (optionsIndex < 0)
		{
			optionsIndex = options.Length-1;
		}

		DisplayCurrentOption ();
		UpdateModDiff ();
	}

	public void OptionUp()
	{
		optionsIndex++;
		if (optionsIndex >= options.Length)
		{
			optionsIndex = 0;
		}

		DisplayCurrentOption ();
		UpdateModDiff ();
	}

	private void DisplayCurrentOption()
	{
		myText.RevealText ( LanguageManager.Instance.GetTextValue (options[optionsIndex]));
	}

	private void UpdateModDiff()
	{
		// The start button and the public field are always set together, so they never disagree.
		if (optionsIndex == 0)
		{
			startButton.moduleDifficultyToSet = ModulesDifficulty.Normal;
			currentModDiffSelected = ModulesDifficulty.Normal;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Module difficulty set to normal");
			}
		}
		else if (optionsIndex == 1)
		{
			startButton.moduleDifficultyToSet = ModulesDifficulty.Challenge;
			currentModDiffSelected = ModulesDifficulty.Challenge;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Module difficulty set to challange");
			}
		}
		else if (optionsIndex == 2)
		{
			startButton.moduleDifficultyToSet = ModulesDifficulty.Expert;
			currentModDiffSelected = ModulesDifficulty.Expert;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Module difficulty set to expert");
			}
		}
		else
		{
			startButton.moduleDifficultyToSet = ModulesDifficulty.Normal;
			currentModDiffSelected = ModulesDifficulty.Normal;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Module difficulty set to normal");
			}
		}
	}
}
