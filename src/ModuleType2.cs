/*
 * Sets up a five-letter password puzzle. At Start it picks one entry of passwordsAndEncodings,
 * either at random or by the Module's exampleIndex. It shows one of that entry's encodings on
 * codeText and hands each password letter to one of the five pickers. Each picker then offers a
 * few letters with the correct one at its index 0, and SetDisarmed fades all five out. The chosen
 * index and password also go to a debug panel when the scene has one.
 */
using UnityEngine;

public class ModuleType2 : MonoBehaviour
{
	public TMPro.TextMeshPro codeText;
	public Type2Picker picker1;
	public Type2Picker picker2;
	public Type2Picker picker3;
	public Type2Picker picker4;
	public Type2Picker picker5;

	private Module module;

	private DebugInfoPanel infoPanel;

	/// <summary>
	/// Passed to every picker as the number of letters it cycles through. It must be between 1 and
	/// 26, since each picker copies that many letters from its shuffled alphabet.
	/// </summary>
	public int noOfLettersInEachPicker = 6;
	/// <summary>
	/// Each entry is split on '/'. Part 0 is the password and every later part is an encoding that
	/// may be shown.
	/// </summary>
	[Tooltip("5 letter password (all capital letters!) then a separator(/) then encoding (all digits). Example: PLACE/97677512329918798")]
	public string[] passwordsAndEncodings = new string[]{"CLAIM/9990530111211110572/7578332504950",
		"CLOCK/99905301275787770/75783323075787770",
		"CLOUD/9990530309592552/7578332127990912",
		"EAGLE/0329981340/01112795503320",
		"EARLY/03272134992/0111290134776",
		"EARTH/03272525710/011129052750",
		"JUDGE/989916333129980/91709592912579500",
		"JUMBO/989916950612/9170959257231230",
		"LASER/33250110054/53032110090",
		"LATER/3325052054/5303270090",
		"LAYER/33250992054/53032776090",
		"PIZZA/99413099697832/77710112197707917050",
		"PLACE/777103325075780/9941343299900",
		"PLANE/976134329100/77710332501180",
		"QUEEN/990991600118/774799000910",
		"QUICK/990991613097545772/774799011299907770",
		"QUIET/9909916130052/7747990112070",
		"SHEEP/110940077710/11075000976",
		"SKILL/257724332134/1109930130332332",
		"SMART/110950325452/2572509070",
		"STONE/11052121180/11070309100",
		"TOTAL/5212331032332/7011105250134",
		"TOUGH/5212991699894/701110959257950750",
		"TOWER/5212376054/701110970090"};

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

	void RandomSetup()
	{
		// Integer Random.Range excludes its upper bound, so any entry from 0 to Length-1 can be
		// chosen. The index is stored on the module so the debug text reports which example is in
		// play.
		int randomPass = Random.Range(0, passwordsAndEncodings.Length);
		module.exampleIndex = randomPass;

		string randomElem = passwordsAndEncodings[randomPass];
		string[] split = randomElem.Split('/');

		char[] passwordChars = split[0].ToCharArray();
		// Chooses one part after the password. An entry with two encodings splits into three
		// parts, so Range(1, 3) yields 1 or 2.
		codeText.text = split[Random.Range(1, split.Length)];
		PrintToConsole(passwordChars);

		SetPickers(passwordChars);
	}

	void NonRandomSetup(int exampleIndex)
	{
		// An index past the end of the array falls back to entry 0, and that value is also stored
		// back on the module.
		if (exampleIndex >= passwordsAndEncodings.Length)
		{
			exampleIndex = 0;
			module.exampleIndex = 0;
		}
		string randomElem = passwordsAndEncodings[exampleIndex];
		string[] split = randomElem.Split('/');

		char[] passwordChars = split[0].ToCharArray();
		codeText.text = split[Random.Range(1, split.Length)];
		PrintToConsole(passwordChars);

		SetPickers(passwordChars);
	}

	void SetPickers(char[] passwordChars)
	{
		// Reads characters 0 to 4, so every password needs at least five characters.
		picker1.SetUpPicker(passwordChars[0].ToString(), noOfLettersInEachPicker);
		picker2.SetUpPicker(passwordChars[1].ToString(), noOfLettersInEachPicker);
		picker3.SetUpPicker(passwordChars[2].ToString(), noOfLettersInEachPicker);
		picker4.SetUpPicker(passwordChars[3].ToString(), noOfLettersInEachPicker);
		picker5.SetUpPicker(passwordChars[4].ToString(), noOfLettersInEachPicker);
	}

	public void SetDisarmed()
	{
		picker1.DisableAfterDisarmed();
		picker2.DisableAfterDisarmed();
		picker3.DisableAfterDisarmed();
		picker4.DisableAfterDisarmed();
		picker5.DisableAfterDisarmed();
	}

	/// <summary>
	/// Joins the characters into one string and reports it under the parent object's name. Nothing
	/// is sent when no DebugInfoPanel was found at Start.
	/// </summary>
	void PrintToConsole(char[] chars)
	{
		string readableArr = string.Empty;
		for (int i = 0; i < chars.Length; i++)
		{
			readableArr += chars[i];
		}
		if (infoPanel != null)
		{
			string debugInfo = name + ", EXAMPLE: " + module.exampleIndex.ToString() + " / password is: " + readableArr;
			infoPanel.UpdateModuleInfo(transform.parent.name, debugInfo);
		}
	}
}
