/*
 * Runs a two-option picker that switches distraction effects on or off, showing the localized
 * label and writing the choice to shared app state on every change.
 */
using UnityEngine;
using SmartLocalization;

public class CustomDistractionsEnabledPicker : MonoBehaviour
{
	public MenuElementDecipher myText;

	/// <summary>
	/// Index 0 means enabled and 1 means disabled, so the picker starts as enabled.
	/// </summary>
	private int		optionsIndex = 0;
	private string[] options = 
	{
		"1_MENU_CUSTOM_DIFFICULTY_STRESS_EFFECTS_ENABLED",
		"1_MENU_CUSTOM_DIFFICULTY_STRESS_EFFECTS_DISABLED"

	};

	private void Start()
	{
		DisplayCurrentOption ();
		// Also applied at start, so app state matches the shown option even if the player never
		// changes it.
		UpdateStressEffectEnabled ();
	}

	public void OptionDown()
	{
		// Going below 0 wraps to the last option and going past the end wraps to 0, so with two
		// options either arrow toggles.
		optionsIndex--;
		if (optionsIndex < 0)
		{
			optionsIndex = options.Length-1;
		}

		DisplayCurrentOption ();
		UpdateStressEffectEnabled ();
	}

	public void OptionUp()
	{
		optionsIndex++;
		if (optionsIndex >= options.Length)
		{
			optionsIndex = 0;
		}

		DisplayCurrentOption ();
		UpdateStressEffectEnabled ();
	}

	private void DisplayCurrentOption()
	{
		myText.RevealText ( LanguageManager.Instance.GetTextValue (options[optionsIndex]));
	}

	private void UpdateStressEffectEnabled()
	{
		if (optionsIndex == 0)
		{
			AppState.Instance.distractionEnabled = true;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Distraction effects enabled");
			}
		}
		else
		{
			AppState.Instance.distractionEnabled = false;
			if (Debug.isDebugBuild)
			{
				Debug.Log ("Distraction effects disabled");
			}
		}
	}
}
