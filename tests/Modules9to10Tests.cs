/*
 * Plays the triple safe and dot-colouring modules from a seed and checks which order of steps
 * opens, closes and disarms them. Play resets the host, registers the prefabs and calls
 * G.ZoomTo(0). Open and PressColors pass field names to P.Own. The pickers, dots and maps are
 * found as children of the module. A tap on a pressed button unpresses it, and the door tests use
 * this to take back a single extra press.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using G = GameScene;
using P = ModulePrefabs9to10;

public class Modules9to10Tests
{
	static Module Play(string path, int seed)
	{
		Host.Fresh(seed);
		P.Register();
		G.Play(G.Normal, path);
		G.ZoomTo(0);
		return G.ModuleIn(0);
	}

	static bool Open(Object door) { return P.Own<bool>(door, "isOpen"); }

	// Presses, for each colour, as many of its buttons as the counts given (by default the module's set-up counts).
	static void PressColors(Type9ColorButtonsController colors, int extraOf = -1, int[] counts = null)
	{
		// Take stops at the buttons that exist, so a colour never gets more taps than it has
		// buttons. For example, counts {1, 2, 0} with extraOf 1 taps one button of colour 0, three
		// of colour 1 and none of colour 2.
		counts = counts ?? P.Own<int[]>(colors, "correctColorsCounts");
		for (int c = 0; c < 3; c++)
			foreach (Type9ColorButton b in colors.buttons.Where(b => b.myColorIndex == c).Take(counts[c] + (c == extraOf ? 1 : 0))) G.Tap(b);
	}

	static Animator ArmIndicator() { return G.Slots[0].Find("ArmIndicator").GetComponent<Animator>(); }

	[Fact]
	public void TripleSafeOpensOnTheColourCountsAndTheLettersAndTheDateDisarmsIt()
	{
		Module module = Play("_Prefabs/ModuleType9", 3);
		ModuleType9 m = module.GetComponent<ModuleType9>();
		Type9DateButtonsController date = m.dateController;
		// The manual's rows for what seed 3 shows: name and gate letter give the colour counts (green, blue, red), the name
		// its date; the second door's colour gives four letter sets, and the set whose letters all show is the one to press.
		Dictionary<string, int[]> colorCounts = new Dictionary<string, int[]> { { "Ada gate1", new[] { 1, 1, 1 } } };
		Dictionary<string, int[]> dates = new Dictionary<string, int[]> { { "Ada", new[] { 1, 8, 1, 5 } } };
		Dictionary<string, int[][]> letterSets = new Dictionary<string, int[][]> { { "doorColor0", new[] { new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 9, 10, 11 } } } };
		// The key joins the shown name and the gate letter's sprite name.
		PressColors(m.colorController, counts: colorCounts[m.famousName.text + " " + m.mainGreekLetter.sprite.name]);
		G.Run(3f);
		Assert.True(Open(m.colorController.mainDoor));
		Assert.Equal(2.55f, m.colorController.mainDoor.transform.localPosition.y);
		Assert.False(m.colorController.mainDoor.GetComponentInChildren<SpriteRenderer>().enabled); // the shredder hid the part

		Type9LetterButton[] buttons = m.letterController.letterButtons;
		string[] glyphs = buttons.Select(b => b.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name).ToArray();
		// Single throws unless exactly one of the door colour's four sets has every one of its
		// letters among the six buttons' glyphs.
		int[] set = letterSets[m.letterController.secondDoorSpriteRenderers[0].sprite.name].Single(l => l.All(i => glyphs.Contains("greek" + i)));
		// Only the buttons showing a letter of that set are tapped; the others stay unpressed.
		for (int i = 0; i < 6; i++) if (set.Any(l => glyphs[i] == "greek" + l)) G.Tap(buttons[i]);
		G.Run(3f);
		Assert.True(Open(m.letterController.secondDoor));
		Assert.All(date.dateDigits, d => Assert.True(d.enabled && d.color.a == 1f));

		int[] year = dates[m.famousName.text];
		for (int i = 0; i < 4; i++)
			while (date.dateDigits[i].sprite.name != "digit" + year[i]) G.Tap(date.datePickers[i].transform.Find("Up").gameObject);
		// The module is still armed right after the last digit and disarms only within the
		// following 1.6 s.
		Assert.True(module.isArmed);
		G.Run(1.6f);
		Assert.False(module.isArmed);
		Assert.Contains("armOff", ArmIndicator().TriggerLog);
		Assert.Equal(0, module.noOfDisarmFails);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachSafeDoorOpensOnlyOnTheExactSetAndClosingHidesTheDate()
	{
		Module module = Play("_Prefabs/ModuleType9", 5);
		ModuleType9 m = module.GetComponent<ModuleType9>();
		Type9MainDoor main = m.colorController.mainDoor;
		PressColors(m.colorController, extraOf: 1);
		Assert.False(Open(main)); // one button too many
		// Tapping the last pressed colour-1 button again unpresses it, which leaves the exact
		// counts, and the door opens with no wait.
		G.Tap(m.colorController.buttons.Last(b => b.myColorIndex == 1 && b.isPressed));
		Assert.True(Open(main));

		Type9LetterButton[] required = m.letterController.letterButtons.Where(b => b.isRequired).ToArray();
		Type9LetterButton decoy = m.letterController.letterButtons.First(b => !b.isRequired);
		foreach (Type9LetterButton b in required.Skip(1)) G.Tap(b);
		Assert.False(Open(m.letterController.secondDoor)); // one missing
		G.Tap(required[0]);
		G.Run(3f);
		Assert.True(Open(m.letterController.secondDoor));
		Assert.All(m.dateController.dateDigits, d => Assert.True(d.enabled));
		G.Tap(decoy);
		G.Run(0.5f);
		Assert.False(Open(m.letterController.secondDoor)); // one too many
		Assert.All(m.dateController.dateDigits, d => Assert.False(d.enabled));

		// A second tap on the decoy unpresses it and restores the exact set, so the door reopens
		// and the date shows again.
		G.Tap(decoy);
		G.Run(3f);
		Assert.All(m.dateController.dateDigits, d => Assert.True(d.enabled));
		G.Tap(m.colorController.buttons.First(b => !b.isPressed)); // the main door closes: the date hides too
		G.Run(0.5f);
		Assert.False(Open(main));
		Assert.All(m.dateController.dateDigits, d => Assert.False(d.enabled));
		Assert.True(module.isArmed);
	}

	static T10dotsController Dots(Module m) { return m.GetComponentInChildren<T10dotsController>(); }
	static T10colorPicker Picker(Module m, int color) { return m.GetComponentsInChildren<T10colorPicker>().First(p => p.myColorIndex == color); }
	/// <summary>
	/// The picker is tapped only when it isn't pressed, because a tap on a pressed picker unpicks
	/// it; the dot test below uses that.
	/// </summary>
	static void Pick(Module m, int color) { if (!Picker(m, color).isPressed) G.Tap(Picker(m, color)); }
	/// <summary>
	/// Taps each dot of the map in MapData order with whatever colour is currently picked.
	/// </summary>
	static void Colour(Module m, T10map map) { foreach (int d in map.MapData) G.Tap(Dots(m).myDots[d]); }

	[Fact]
	public void TwentyFourDotsAdvanceOnEachStagesMapInItsLettersColourAndTheThirdStageDisarms()
	{
		Module module = Play("_Prefabs/ModuleType10", 3);
		T10dotsController dots = Dots(module);
		T10letter letter = module.GetComponentInChildren<T10letter>();
		// The manual's rows for what seed 3 shows: the last map laid ("-" at first) and the shown letter give the next map;
		// the map's dots; the letter's colour is A/E 1, B/F 2, C/G 3, D/H 4.
		Dictionary<string, int> next = new Dictionary<string, int> { { "-B", 4 }, { "4D", 5 }, { "5G", 6 } };
		Dictionary<int, int[]> mapDots = new Dictionary<int, int[]> { { 4, new[] { 17, 20, 21 } }, { 5, new[] { 3, 4, 7 } }, { 6, new[] { 0, 5, 6 } } };
		string last = "-";
		for (int stage = 0; stage < 3; stage++)
		{
			// The letter animator gets one nextLetter trigger for each stage reached, so stage 0
			// expects 1.
			Assert.Equal(stage + 1, letter.myAnim.TriggerLog.Count(t => t == "nextLetter"));
			letter.SendMessage("UpdateLetterSprite"); // the "nextLetter" clip's event
			// The letter is read back from its sprite's index in letters: index 0 is A and index 3
			// is D.
			char shown = (char)('A' + System.Array.IndexOf(letter.letters, letter.myLetterSprite.sprite));
			int map = next[last + shown];
			// Letters four apart share a colour: G has index 6, so 6 % 4 + 1 picks colour 3.
			Pick(module, "ABCDEFGH".IndexOf(shown) % 4 + 1);
			foreach (int d in mapDots[map]) G.Tap(dots.myDots[d]);
			last = map.ToString();
		}
		// Finishing the third map adds no fourth trigger.
		Assert.Equal(3, letter.myAnim.TriggerLog.Count(t => t == "nextLetter"));
		G.Run(1f);
		Assert.False(module.isArmed);
		Assert.Contains("armOff", ArmIndicator().TriggerLog);
		Assert.Contains("letterOff", module.GetComponentInChildren<T10letter>().myAnim.TriggerLog);
		Assert.All(dots.myDots, d => Assert.Equal(0, d.currentColorIndex));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ADotStageWaitsForTheRightColourAndNoExtraDotAndKeepsTheLaidMapsBlocked()
	{
		Module module = Play("_Prefabs/ModuleType10", 7);
		T10dotsController dots = Dots(module);
		T10map first = dots.correctMaps[0];
		// Moves a colour from 1 to 4 on to the next one round: 4 gives 1 and 2 gives 3, so the
		// result never equals MapColor.
		int wrong = first.MapColor % 4 + 1;
		Pick(module, wrong);
		Colour(module, first);
		Assert.Single(dots.correctMaps); // wrong colour
		Pick(module, first.MapColor);
		T10dot extra = dots.myDots.First(d => !first.MapData.Contains(System.Array.IndexOf(dots.myDots, d)));
		G.Tap(extra);
		Colour(module, first);
		Assert.Single(dots.correctMaps); // an extra dot
		G.Tap(Picker(module, first.MapColor)); // unpicked: no colour, the tap clears the dot
		G.Tap(extra);
		// With no colour picked, the tap left the dot at 0, so the map is now exact. The stage
		// passes and correctMaps grows to two, because it gains one entry each time a stage
		// passes.
		Assert.Equal(0, extra.currentColorIndex);
		Assert.Equal(2, dots.correctMaps.Count);

		Pick(module, wrong);
		Colour(module, first); // blocked: stays
		// Each dot of the laid map keeps its colour despite the wrong pick.
		Assert.All(first.MapData, d => Assert.Equal(first.MapColor, dots.myDots[d].currentColorIndex));
		T10map second = dots.correctMaps[1];
		Pick(module, second.MapColor);
		Colour(module, second);
		Assert.Equal(3, dots.correctMaps.Count);
		G.Run(1f);
		// Three maps are listed but the third is never coloured, so the module stays armed.
		Assert.True(module.isArmed);
	}

	[Fact]
	public void TwoDotModulesEachColourWithTheirOwnPickers()
	{
		Host.Fresh(3);
		P.Register();
		G.Play(G.Normal, "_Prefabs/ModuleType10", "_Prefabs/ModuleType10");
		G.ZoomTo(1);
		Module second = G.ModuleIn(1);
		Pick(second, 2);
		T10dot dot = Dots(second).myDots[0];
		G.Tap(dot);
		Assert.Equal(2, dot.currentColorIndex);
		// The colour picked in slot 1 leaves slot 0's pickers at colour 0.
		Assert.Equal(0, G.ModuleIn(0).GetComponentInChildren<T10colorPickersController>().currentColorIndex);
	}
}
