/*
 * Sets up a lock-pattern module. On Start it finds the sibling Module and any DebugInfoPanel, then
 * builds index arrays for the break and pass sprite pools. It then randomly marks each of five
 * positions as break (0) or pass (1). Each placeholder shows a sprite drawn from the matching
 * shuffled pool, and the resulting pattern goes to the debug panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleType8 : MonoBehaviour
{
	[Tooltip("Images for symbols which force to break the current int the lock")]
	public Sprite[] breakSymbols;
	[Tooltip("Images for symbols which force to pass (not brake) the current in the lock")]
	public Sprite[] passSymbols;
	public SpriteRenderer[] symbolPlaceholders;
	/// <summary>
	/// Solution pattern read by Type8AnswerPlates: 0 means the lock at that position must be
	/// broken, 1 means it must stay closed.
	/// </summary>
	public int[] correctSet = new int[5];

	private Module module;
	private DebugInfoPanel infoPanel;
	/// <summary>
	/// Placeholder i reads entry i of the shuffled pool, so each pool array must be at least as
	/// long as the placeholder array.
	/// </summary>
	private int[] breakSymbolsIndexes;
	private int[] passSymbolsIndexes;

	void Start ()
	{
		// Get linked objects
		module = GetComponent<Module>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();

		// Initialize symbol indexes
		breakSymbolsIndexes = MyTools.InitializeIntArray(breakSymbols.Length);
		passSymbolsIndexes = MyTools.InitializeIntArray(passSymbols.Length);

		RandomSetup();
	}

	// Randomly generate the new module
	private void RandomSetup()
	{
		// Fixed at 0, so the debug line for this module always reports example 0.
		module.exampleIndex = 0;

		// Randomly select symbols
		int zeroVariationRnd = Random.Range(2, 5);
		for (int i=0; i<zeroVariationRnd; i++)
		{ 
			correctSet[i] = 0;
		}
		for (int i=zeroVariationRnd; i<5; i++)
		{
			correctSet[i] = 1;
		}

		// Shuffle symbols and their location
		correctSet = MyTools.FYShuffle(correctSet);
		breakSymbolsIndexes = MyTools.FYShuffle(breakSymbolsIndexes);
		passSymbolsIndexes = MyTools.FYShuffle(passSymbolsIndexes);

		// Replace placeholders
		for (int i=0; i<symbolPlaceholders.Length; i++)
		{
			if (correctSet[i] == 1)
			{
				symbolPlaceholders[i].sprite = passSymbols[passSymbolsIndexes[i]];
			}
			else if (correctSet[i] == 0)
			{
				symbolPlaceholders[i].sprite = breakSymbols[breakSymbolsIndexes[i]];
			}
		}

		// Set debug text
		UpdateDebugInfo("  Locks: " + MyTools.PrintIntArray(correctSet) + " (1 = pass, 0 = break)");
	}

	// Write debug info to the debug panel
	private void UpdateDebugInfo(string textToDisplay)
	{
		// The debug line is the object name, the example index, then the caller's text.
		string debugOutput = name + ", EXAMPLE: " + module.exampleIndex.ToString() + textToDisplay;
		if (infoPanel != null)
		{
			infoPanel.UpdateModuleInfo(transform.parent.name, debugOutput);
		}
	}
}
