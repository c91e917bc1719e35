/*
 * Sets up a single-button module by picking one sprite from buttonTexts, at random or by the
 * module's stored index, and handing it to the child Type6Button as its label. It then reports the
 * chosen index to the debug panel if one exists. The label changes only the look, since the button
 * judges input the same way for every entry.
 */
using UnityEngine;

public class ModuleType6 : MonoBehaviour
{
    public Sprite[] buttonTexts;

    private Type6Button myButton;

    private Module module;
    private DebugInfoPanel infoPanel;

    void Start()
    {
        module = GetComponent<Module>();
        infoPanel = FindObjectOfType<DebugInfoPanel>();
        if (infoPanel != null)
        {
            infoPanel.UpdateModuleInfo(transform.parent.name, "Generic Example");
        }
        // The button must be found before either setup path runs, because both call SetupText on
        // it.
        myButton = GetComponentInChildren<Type6Button>();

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
        int exampleIndx = Random.Range(0, buttonTexts.Length);
        module.exampleIndex = exampleIndx;
        Sprite buttTxt = buttonTexts[exampleIndx];
        myButton.SetupText(buttTxt);
        UpdateDebugInfo();
    }

    private void NonRandomSetup(int exampleIndex)
    {
        // An out-of-range index falls back to 0, and the stored index is reset to match.
        if(exampleIndex >= buttonTexts.Length)
        {
            exampleIndex = 0;
            module.exampleIndex = 0;
        }

        Sprite buttTxt = buttonTexts[exampleIndex];
        myButton.SetupText(buttTxt);
        UpdateDebugInfo();
    }

    private void UpdateDebugInfo()
    {
        string toDisplay = name + ", EXAMPLE: " + module.exampleIndex.ToString() + " (behaviour is allways the same)";
        if (infoPanel != null)
        {
            infoPanel.UpdateModuleInfo(transform.parent.name, toDisplay);
        }
    }
}
