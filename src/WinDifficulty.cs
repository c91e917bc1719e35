/*
 * Shows the finished game's difficulty once at Start as localized text and a matching icon, read
 * from AppState. Unranked games always get the custom label and icon, whatever the time
 * difficulty; ranked games map Normal, Challenge and Expert to their own text key and sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WinDifficulty : MonoBehaviour {

	[Header("References")]
	public MenuElementDecipher difficultyValue;
	public Image difficultyIcon;

	[Header("Sprites")]
	public Sprite customIcon;
	public Sprite normalIcon;
	public Sprite challangeIcon;
	public Sprite expertIcon;


	void Start(){
		difficultyValue.RevealText(DifficultyName(AppState.Instance.currentTimeDifficulty));
		difficultyIcon.sprite = DifficultyIcon(AppState.Instance.currentTimeDifficulty);
	}

	string DifficultyName(TimeDifficulty td)
	{ 
		if(!AppState.Instance.isRankedGame)
		{
			return LanguageManager.Instance.GetTextValue("1_MENU_DIFFICULTY_CUSTOM");
		}
		else
		{
			if(td == TimeDifficulty.Normal)
			{
				return LanguageManager.Instance.GetTextValue("1_MENU_DIFFICULTY_NORMAL");
			}
			else if(td == TimeDifficulty.Challenge)
			{
				return LanguageManager.Instance.GetTextValue("1_MENU_DIFFICULTY_CHALLENGE");
			}
			else if(td == TimeDifficulty.Expert)
			{
				return LanguageManager.Instance.GetTextValue("1_MENU_DIFFICULTY_EXPERT");
			}
		}
		// Reached only for a ranked game whose TimeDifficulty is outside the three named members,
		// e.g. a value cast from an int; the icon method falls back to normalIcon in the same
		// case.
		return "Undefined";
	}

	Sprite DifficultyIcon(TimeDifficulty td)
	{
		if(!AppState.Instance.isRankedGame)
		{
			return customIcon;
		}
		else
		{
			if(td == TimeDifficulty.Normal)
			{
				return normalIcon;
			}
			else if(td == TimeDifficulty.Challenge)
			{
				return challangeIcon;
			}
			else if(td == TimeDifficulty.Expert)
			{
				return expertIcon;
			}
		}
		return normalIcon;
	}

}
