/*
 * Runs a module that blinks a Morse pattern and, when submit is pressed, checks the player's
 * toggle buttons against a target layout. On start it picks an entry from examples, at random or
 * by the module's stored index, and splits it into a blink sequence and a layout. It shows both on
 * the debug panel if one exists and starts the MorseDisplay.
 */
using UnityEngine;

public class ModuleType5 : MonoBehaviour
{
    public MorseDisplay morse;
    public Type5Button[] buttons;

    [Tooltip("Letter or digit / morse sequence (0-short , 1-long) / correct button layout (15 digits, 0-buttonOff, 1-buttonON) each row can be separated by a space for convenience. \n Example: U/001/101 101 101 101 111")]
    public string[] examples;

    private Module module;
    private DebugInfoPanel infoPanel;

    private int[] morseSeqence;
    private int[] correctButtonsLayout;

    void Start()
    {
        module = GetComponent<Module>();
        infoPanel = FindObjectOfType<DebugInfoPanel>();

        if (module.isRandomlyGenerated)
        {
            RandomSetup();
        }
        else if (!module.isRandomlyGenerated)
        {
            NonRandomSetup(module.exampleIndex);
        }
    }

    private void RandomSetup()
    {
        int exampleIndx = Random.Range(0, examples.Length);
        // Writing the index back lets the debug panel show which entry is in play.
        module.exampleIndex = exampleIndx;

        string example = examples[exampleIndx];

        UnwrapSequenceAndLayout(example);
    }

    private void NonRandomSetup(int exampleIndex)
    {
        // An index past the end falls back to entry 0, and the stored index is reset so the panel
        // matches the entry actually used.
        if (exampleIndex >= examples.Length)
        {
            exampleIndex = 0;
            module.exampleIndex = 0;
        }

        string example = examples[exampleIndex];

        UnwrapSequenceAndLayout(example);
    }

    private void UnwrapSequenceAndLayout(string example)
    {
        // The tooltip entry "U/001/101 101 101 101 111" splits into "U", "001" and the layout; the
        // first part is only shown on the panel.
        string[] substrings = example.Split('/');

        string correctMorse = substrings[1];
        // Removing the spaces leaves one digit per button, matched to the buttons array by
        // position.
        string correctLayout = substrings[2].Replace(" ", string.Empty);

        morseSeqence = MyTools.ConvertStringToIntArray(correctMorse);
        correctButtonsLayout = MyTools.ConvertStringToIntArray(correctLayout);

        if (Debug.isDebugBuild)
        {
            if (correctButtonsLayout.Length != buttons.Length)
            {
                Debug.LogError(name + "Incorect button layout in example");
            }
        }

        if (infoPanel != null)
        {
            string toDisplay = name + ", EXAMPLE: " + module.exampleIndex.ToString() + " / letter: " + substrings[0] + "  morse: " + MyTools.PrintIntArray(morseSeqence) + "  layout: " + MyTools.PrintIntArray(correctButtonsLayout);
            infoPanel.UpdateModuleInfo(transform.parent.name, toDisplay);
        }
        morse.StartSequence(morseSeqence);
    }

    public void SubmitPressed()
    {
        // Each press while armed reports either success or failure; presses while not armed are
        // ignored.
        if (module.isArmed)
        {
            if (AllAndOnlyReqButtonsOn())
            {
                module.ResolveDisarm(true);
            }
            else
            {
                module.ResolveDisarm(false);
            }
        }
    }
    /// <summary>
    /// Returns false at the first button whose isOn differs from its digit, meaning a lit button on
    /// 0 or an unlit one on 1. Only a full match returns true.
    /// </summary>
    private bool AllAndOnlyReqButtonsOn()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].isOn && correctButtonsLayout[i] == 0)
            {
                return false;
            }
            else if (!buttons[i].isOn && correctButtonsLayout[i] == 1)
            {
                return false;
            }
        }
        return true;
    }

    public void SetDisarmed()
    {
        this.transform.GetComponentInChildren<MorseDisplay>().DisableAfterDisarmed();

        Type5Button[] allButtons = this.transform.GetComponentsInChildren<Type5Button>();
        foreach (Type5Button button in allButtons)
        {
            button.DisableAfterDisarmed();
        }

    }
}
