/*
 * Cycles a menu option through three time difficulties, showing each as localized text and copying
 * the matching TimeDifficulty into the assigned start buttons. The label comes from a localization
 * key looked up at display time, while the difficulty comes from the option index alone. The order
 * of the key array and the index mapping in UpdateTimeDiff must therefore stay aligned. Start,
 * OptionUp and OptionDown all redisplay and then update, which keeps the text and the buttons in
 * step.
 */
using UnityEngine;
using SmartLocalization;

public class CustomTimeDiffPicker : MonoBehaviour
{

    public MenuElementDecipher myText;
    private int optionsIndex = 0;
    /// <summary>
    /// These are localization keys, not display text; LanguageManager resolves each one to the
    /// current language when it is shown. Adding an option means adding a key here and a branch in
    /// UpdateTimeDiff.
    /// </summary>
    private string[] options = new string[3] {
        "1_MENU_CUSTOM_DIFFICULTY_TIME_EASY",
        "1_MENU_CUSTOM_DIFFICULTY_TIME_NORMAL",
        "1_MENU_CUSTOM_DIFFICULTY_TIME_HARD"};

    /// <summary>
    /// Holds the last choice for other code to read; nothing in this class reads it.
    /// </summary>
    public TimeDifficulty currentTimeDiffSelected;

    public GameStarterButton startButton;
    public PROGameStarterButton proStartButton;

    void Start()
    {
        DisplayCurrentOption();
        UpdateTimeDiff();
    }

    public void OptionDown()
    {
        optionsIndex--;
        // Wraps, so stepping down from the first option lands on the last one, and stepping up
        // from the last returns to the first.
        if (optionsIndex < 0)
        {
            optionsIndex = options.Length - 1;
        }
        DisplayCurrentOption();
        UpdateTimeDiff();
    }

    public void OptionUp()
    {
        optionsIndex++;
        if (optionsIndex >= options.Length)
        {
            optionsIndex = 0;
        }

        DisplayCurrentOption();
        UpdateTimeDiff();
    }

    private void DisplayCurrentOption()
    {
        myText.RevealText(LanguageManager.Instance.GetTextValue(options[optionsIndex]));
    }

    private void UpdateTimeDiff()
    {
        // Index 0 maps to Normal, 1 to Challenge and 2 to Expert, and any other index falls back
        // to Normal. Each branch sets both optional buttons and the field above.
        if(optionsIndex == 0)
        {
            if (startButton != null)
            {
                startButton.timeDifficultyToSet = TimeDifficulty.Normal;
            }
            if (proStartButton != null)
            {
                proStartButton.timeDifficultyToSet = TimeDifficulty.Normal;
            }
            currentTimeDiffSelected = TimeDifficulty.Normal;
            if (Debug.isDebugBuild)
            {
                Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
            }
        }
        else if(optionsIndex == 1)
        {
            if (startButton != null)
            {
                startButton.timeDifficultyToSet = TimeDifficulty.Challenge;
            }
            if (proStartButton != null)
            {
                proStartButton.timeDifficultyToSet = TimeDifficulty.Challenge;
            }
            currentTimeDiffSelected = TimeDifficulty.Challenge;
            if (Debug.isDebugBuild)
            {
                Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
            }
        }
        else if(optionsIndex == 2)
        {
            if (startButton != null)
            {
                startButton.timeDifficultyToSet = TimeDifficulty.Expert;
            }
            if (proStartButton != null)
            {
                proStartButton.timeDifficultyToSet = TimeDifficulty.Expert;
            }
            currentTimeDiffSelected = TimeDifficulty.Expert;
            if (Debug.isDebugBuild)
            {
                Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
            }
        }
        else
        {
            if (startButton != null)
            {
                startButton.timeDifficultyToSet = TimeDifficulty.Normal;
            }
            if (proStartButton != null)
            {
                proStartButton.timeDifficultyToSet = TimeDifficulty.Normal;
            }
            currentTimeDiffSelected = TimeDifficulty.Normal;
            if (Debug.isDebugBuild)
            {
                Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
            }
        }
    }
}
