using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModuleType9 : MonoBehaviour
{
    public Type9ColorButtonsController colorController;
    public Type9LetterButtonsController letterController;
    public Type9DateButtonsController dateController;
    public TextMeshPro famousName;
    public SpriteRenderer mainGreekLetter;
    public Sprite[] mainGreekLetterOptions;
    public string[] nameColorsCombinations;
    public string[] colorToGreekLetersCombinations;

    private Module module;
    private DebugInfoPanel infoPanel;

    void Start ()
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

    // Randomly selects each component from the module type to create the solve order
    private void RandomSetup()
    {
        //Select a name color combo
        int nameColorIndex = UnityEngine.Random.Range(0, nameColorsCombinations.Length);
        module.exampleIndex = nameColorIndex;

        //Select main greek gate
        int mainGreekLetterIndex = UnityEngine.Random.Range(0, mainGreekLetterOptions.Length);
        mainGreekLetter.sprite = mainGreekLetterOptions[mainGreekLetterIndex];
        
        //Select color to greek letter combo
        int colorToGreekIndex = UnityEngine.Random.Range(0, colorToGreekLetersCombinations.Length);

        //Combine the dates, name-colors combos, and color-letter combos into onle debug string
        string combinedOutput = UnwrapNameColorString(nameColorsCombinations[nameColorIndex], mainGreekLetterIndex);
        combinedOutput += UnwrapColorGreekLettersString(colorToGreekLetersCombinations[colorToGreekIndex]);

        UpdateDebugInfo(combinedOutput);
    }

    //Keep the given example, randomly select the other components for that example
    private void NonRandomSetup(int exampleIndex)
    {
        if (exampleIndex >= nameColorsCombinations.Length)
        {
            exampleIndex = 0;
            module.exampleIndex = 0;
        }

        int mainGreekLetterIndex = UnityEngine.Random.Range(0, mainGreekLetterOptions.Length);
        mainGreekLetter.sprite = mainGreekLetterOptions[mainGreekLetterIndex];

        int colorToGreekIndex = UnityEngine.Random.Range(0, colorToGreekLetersCombinations.Length);

        //Combine the dates, name-colors combos, and color-letter combos into onle debug string
        string combinedOutput = UnwrapNameColorString(nameColorsCombinations[exampleIndex], mainGreekLetterIndex);
        combinedOutput += UnwrapColorGreekLettersString(colorToGreekLetersCombinations[colorToGreekIndex]);

        UpdateDebugInfo(combinedOutput);
    }

    // Unwrap the name-color combination string
    private string UnwrapNameColorString(string toUnwrap, int greekLetterIndex)
    {
        string debugText = string.Empty;
        string[] nameColorSections = toUnwrap.Split('|');

        // Assign text
        famousName.text = nameColorSections[0];

        // Get and assing the correct date digits
        int[] secretCodeDigits = MyTools.ConvertStringToIntArray(nameColorSections[1]);
        dateController.SetUpCorrectDate(secretCodeDigits);
        debugText = "  Date: " + nameColorSections[1];

        // Get and assing the correct color order
        string solutionString = nameColorSections[greekLetterIndex + 2];
        solutionString = solutionString.Replace(",", string.Empty);
        int[] solutionColors = MyTools.ConvertStringToIntArray(solutionString);
        colorController.SetUpColorButtons(solutionColors);
        debugText += "  Colors: " + solutionColors[0] + "Y " + solutionColors[1] + "G " + solutionColors[2] + "R";

        return debugText;
    }

    //Unwrap the color greeek letter combination string
    private string UnwrapColorGreekLettersString(string toUnwrap)
    {
        string debugText = string.Empty;
        string[] otherGreekGatesSections = toUnwrap.Split('|');

        // Parse the color index
        int colorsIndex;
        if (int.TryParse(otherGreekGatesSections[0], out colorsIndex))
        {
        }
        else if (Debug.isDebugBuild)
        {
            Debug.LogError("Could not parse color index");
        }

        // Pick a random greek letter pannel combo
        int rndIndex = UnityEngine.Random.Range(0, otherGreekGatesSections.Length - 1);

        //Setup the pannels
        string[] cutSolutionLetters = new string[]
        {
            otherGreekGatesSections[1],
            otherGreekGatesSections[2],
            otherGreekGatesSections[3],
            otherGreekGatesSections[4]
        };

        letterController.SetupLetterButtons(cutSolutionLetters, rndIndex, colorsIndex);
        debugText = "  Letters: " + cutSolutionLetters[rndIndex];

        return debugText;
    }

    private void UpdateDebugInfo(string textToDisplay)
    {
        string debugOutput = name + ", EXAMPLE: " + module.exampleIndex.ToString() + textToDisplay;
        if (infoPanel != null)
        {
            infoPanel.UpdateModuleInfo(transform.parent.name, debugOutput);
        }
    }

    public void SetDisarmed()
    { 
        colorController.DisableAfterDisarmed();
        letterController.DisableAfterDisarmed();
    }
}
