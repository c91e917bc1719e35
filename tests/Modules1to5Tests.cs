/*
 * Plays the first five bomb modules through the ModuleDrive helpers with fixed seeds. For each,
 * the inputs the manual calls for must disarm the module, and a wrong input must cost time.
 * Answers that depend on the seed come either from small tables keyed by what the module shows or
 * from the module's private fields. Rule tests regenerate a module under given cover, battery and
 * serial values and press the set those rules derive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static ModuleDrive;

public class Modules1to5Tests
{
	/// <summary>
	/// Indexed like buttonStates: position 0 is grey, then B, R and Y.
	/// </summary>
	static readonly string[] Colours = { "grey", "B", "R", "Y" };

	/// <summary>Waits until the button shows the colour, then touches it (it stops there).</summary>
	static void StopOn(Type1Button b, string colour)
	{
		// The colour's index in Colours picks its sprite; the wait polls every GameScene.Dt for up
		// to 10 s.
		Sprite shown = b.buttonStates[System.Array.IndexOf(Colours, colour)];
		Assert.True(Engine.RunUntil(() => b.myBody.sprite == shown, 10f, GameScene.Dt));
		Press(b);
	}

	/// <summary>The manual's stage 1 colours (more than 240 s left) for the letter the seed shows (ModuleType1's stage strings).</summary>
	static readonly Dictionary<char, string[]> Stage1Colours = new Dictionary<char, string[]> { { 'C', new[] { "Y", "B", "R" } } };

	[Fact]
	public void Module1StopsOnTheLettersColoursToDisarmAndAWrongColourCostsTime()
	{
		Host.Fresh(11);
		ModuleType1 m = Play<ModuleType1>(1);
		Module mod = m.GetComponent<Module>();
		Assert.True(Engine.RunUntil(() => m.myLetter.GetComponent<Animator>().TriggerLog.Contains("nextLetter"), 2f, GameScene.Dt));
		m.myLetter.SendMessage("DisplayNewLetter");
		// The letter sprite's index among possibleLettersSprites picks a letter from A to G, which
		// keys Stage1Colours.
		string[] right = Stage1Colours["ABCDEFG"[System.Array.IndexOf(m.myLetter.possibleLettersSprites, m.myLetter.myLetter.sprite)]];
		string wrong = new[] { "B", "R", "Y" }.First(c => c != right[0]);
		// One wrong colour on button 0 costs time even with buttons 1 and 2 stopped right.
		AssertPenalty(mod, () => { StopOn(m.lightButtons[0], wrong); StopOn(m.lightButtons[1], right[1]); StopOn(m.lightButtons[2], right[2]); });
		// Button 0 gets one more press before it is stopped on its correct colour.
		Press(m.lightButtons[0]);
		StopOn(m.lightButtons[0], right[0]);
		AssertDisarmed(mod, 1);
		Assert.Contains("letterOff", m.myLetter.GetComponent<Animator>().TriggerLog);
	}

	[Fact]
	public void Module1TakesANewLetterAndTheStagesColoursAsTimeLeftFallsPast240And120And60()
	{
		Host.Fresh(12);
		ModuleType1 m = Play<ModuleType1>(1);
		Animator letter = m.myLetter.GetComponent<Animator>();
		string[] stages = { m.stage1CorrectCollors, m.stage2CorrectCollors, m.stage3CorrectCollors, m.stage4CorrectCollors };
		// int.MaxValue makes stage 1 apply at once; each later stage waits for the timer to fall
		// to its boundary.
		int[] bounds = { int.MaxValue, m.stage2TimeleftBoundry, m.stage3TimeleftBoundry, m.stage4TimeleftBoundry };
		for (int s = 0; s < 4; s++)
		{
			Assert.True(Engine.RunUntil(() => GameScene.Timer.currentTimeLeft <= bounds[s], 300f, 0.1f));
			// The letter changes once per stage: s nextLetter triggers when stage s+1's boundary
			// is reached, and s+1 after 1.1 s more.
			if (s > 0) Assert.Equal(s, letter.TriggerLog.Count(t => t == "nextLetter"));
			GameScene.Run(1.1f);
			Assert.Equal(s + 1, letter.TriggerLog.Count(t => t == "nextLetter"));
			m.myLetter.SendMessage("DisplayNewLetter");
			// Each stage string holds one colon-separated entry per letter A to G, which must
			// match the correct colours joined with |.
			string expected = stages[s].Split(':')["ABCDEFG".IndexOf(m.myLetter.myCurrentLetter)];
			Assert.Equal(expected, string.Join("|", Get<List<string>>(m, "currentlyCorrectColors")));
		}
		List<string> right = Get<List<string>>(m, "currentlyCorrectColors");
		for (int i = 0; i < 3; i++) StopOn(m.lightButtons[i], right[i]);
		AssertDisarmed(m.GetComponent<Module>());
	}

	/// <summary>The manual's password for the code text the seed shows (ModuleType2's passwords and encodings).</summary>
	static readonly Dictionary<string, string> Passwords = new Dictionary<string, string> { { "701110970090", "TOWER" } };

	[Fact]
	public void Module2SubmitsEveryPickerOnItsCorrectLetterToDisarmAndOneOffCostsTime()
	{
		Host.Fresh(21);
		ModuleType2 m = Play<ModuleType2>(2);
		Module mod = m.GetComponent<Module>();
		Type2Picker[] pickers = { m.picker1, m.picker2, m.picker3, m.picker4, m.picker5 };
		Transform submit = m.transform.Find("Submit");
		string password = Passwords[m.codeText.text];
		Sprite[] shown = password.Select(c => Get<Sprite>(m.GetComponent<T02LetterSprites>(), c.ToString())).ToArray();
		for (int i = 0; i < 5; i++)
		{
			// At most six Up presses per picker to reach the password letter.
			for (int n = 0; n < 6 && pickers[i].myLeter.sprite != shown[i]; n++) Press(pickers[i].transform.Find("Up"));
			Assert.Equal(shown[i], pickers[i].myLeter.sprite);
		}
		// One picker a step off costs time at submit; the Down press below puts it back.
		AssertPenalty(mod, () => { Press(m.picker1.transform.Find("Up")); Press(submit); });
		Press(m.picker1.transform.Find("Down"));
		Assert.Equal(shown[0], m.picker1.myLeter.sprite);
		Press(submit);
		AssertDisarmed(mod, 1);
	}

	static void PressTriangles(ModuleType3 m, IEnumerable<int> set)
	{
		foreach (int i in set) Press(m.triangles[i]);
	}

	[Fact]
	public void Module3DisarmsOnTheCorrectTrianglesWhenTheLedsEndAndAWrongSetCostsTimeAndReleasesAll()
	{
		Host.Fresh(31);
		ModuleType3 m = Play<ModuleType3>(3);
		Module mod = m.GetComponent<Module>();
		List<int> right = Get<List<int>>(m, "correctTriangles");
		// First index from 0 to 7 that is not in the correct set.
		int extra = Enumerable.Range(0, 8).First(i => !right.Contains(i));
		// 3 s lets the LED run end so the pressed set is judged; a wrong set releases every
		// triangle.
		AssertPenalty(mod, () => { PressTriangles(m, right.Append(extra)); GameScene.Run(3f); });
		Assert.All(m.triangles, t => Assert.False(t.isPressed));
		Assert.Equal(2, m.ledTimer.ledAnimators[2].TriggerLog.Count);
		PressTriangles(m, right);
		GameScene.Run(3f);
		AssertDisarmed(mod, 1);
	}

	/// <summary>Cover 0/2/4 keeps the blinking set, 1/3/5 takes the rest; battery 2/3 drops 0, 3/4 drops 4;
	/// serial 3/4 drops 2, serial 4 drops 6.</summary>
	[Fact]
	public void Module3CorrectSetFollowsCoverBatteryAndSerial()
	{
		Host.Fresh(32);
		Play<ModuleType3>(3, false);
		foreach (int[] c in new[] { new[] { 0, 0, 0 }, new[] { 1, 0, 0 }, new[] { 2, 2, 3 }, new[] { 4, 3, 4 }, new[] { 0, 4, 1 }, new[] { 3, 1, 2 }, new[] { 5, 3, 4 } })
		{
			ModuleType3 m = Regenerate<ModuleType3>(3, c[0], c[1], c[2]);
			int[] blinking = Get<int[]>(m, "blinkingTrianglesIndexes");
			// Example: cover 2 is even and keeps the blinking triangles, battery 2 removes 0,
			// serial 3 removes 2.
			var set = Enumerable.Range(0, 8).Where(i => blinking.Contains(i) == (c[0] % 2 == 0)).ToList();
			if (c[1] == 2 || c[1] == 3) set.Remove(0);
			if (c[1] == 3 || c[1] == 4) set.Remove(4);
			if (c[2] == 3 || c[2] == 4) set.Remove(2);
			if (c[2] == 4) set.Remove(6);
			PressTriangles(m, set);
			GameScene.Run(3f);
			AssertDisarmed(m.GetComponent<Module>());
		}
	}

	/// <summary>Points each disc's pointer at the direction area (as its spin animation leaves it) and touches it to brake.</summary>
	static void StopDiscs(ModuleType4 m, int[] dirs)
	{
		for (int i = 0; i < 4; i++)
		{
			// The pointer is placed on the target area before the tap so the brake stops the disc
			// there; 1.2 s lets every disc come to rest.
			m.pointersColliders[i].transform.position = m.areasColliders[dirs[i]].transform.position;
			Press(m.chevrons[i]);
		}
		GameScene.Run(1.2f);
	}

	[Fact]
	public void Module4StopsEveryDiscOnItsRequiredDirectionToDisarm()
	{
		Host.Fresh(41);
		ModuleType4 m = Play<ModuleType4>(4);
		Module mod = m.GetComponent<Module>();
		int[] right = Get<int[]>(m, "correctDirections");
		int[] off = (int[])right.Clone();
		// Only disc 3 is wrong, moved one direction on modulo 4, so 3 becomes 0.
		off[3] = (off[3] + 1) % 4;
		StopDiscs(m, off);
		Assert.All(m.chevrons, c => Assert.True(c.isFullStoped && c.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled));
		GameScene.Run(1f);
		Assert.True(mod.isArmed);
		Press(m.chevrons[3]);
		// Pointer midway between areas 0 and 1 lies on no area, so the disc's marker sprite turns
		// off.
		m.pointersColliders[3].transform.position = (m.areasColliders[0].transform.position + m.areasColliders[1].transform.position) / 2f;
		GameScene.Run(0.5f);
		Assert.False(m.chevrons[3].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
		m.pointersColliders[3].transform.position = m.areasColliders[right[3]].transform.position;
		Press(m.chevrons[3]);
		GameScene.Run(1.2f);
		AssertDisarmed(mod);
		Assert.Equal(0f, m.chevrons[0].GetComponent<Animator>().GetFloat("rotationSpeed"));
	}

	/// <summary>Disc 0 and 2 by battery, disc 1 by serial, disc 3 by cover; each branch once.</summary>
	[Fact]
	public void Module4DirectionsFollowBatterySerialAndCover()
	{
		Host.Fresh(42);
		Play<ModuleType4>(4, false);
		int[][] cases = // cover, battery, serial, then the four directions
		{
			new[] { 0, 0, 0, 1, 0, 3, 0 }, new[] { 2, 1, 1, 0, 2, 3, 2 }, new[] { 4, 2, 2, 3, 3, 2, 3 },
			new[] { 1, 4, 4, 2, 1, 0, 0 }, new[] { 5, 5, 3, 2, 3, 0, 3 }, new[] { 3, 3, 4, 3, 1, 2, 2 },
		};
		foreach (int[] c in cases)
		{
			ModuleType4 m = Regenerate<ModuleType4>(4, c[0], c[1], c[2]);
			// Elements 3 to 6 of each case are the directions for discs 0 to 3.
			StopDiscs(m, c.Skip(3).ToArray());
			AssertDisarmed(m.GetComponent<Module>());
		}
	}

	/// <summary>The manual's 15-button layout for the Morse letter the seed flashes (ModuleType5's examples).</summary>
	static readonly Dictionary<string, string> Layouts = new Dictionary<string, string> { { "101", "101110100110101" } }; // K: dash, dot, dash

	/// <summary>One round of the light's flashes after its long pause: 0 for a dot (0.4 s on), 1 for a dash (1.2 s).</summary>
	static string Flashes(Animator light)
	{
		string morse = null;
		bool was = light.GetBool("isOn");
		float since = Time.time;
		Assert.True(Engine.RunUntil(() =>
		{
			bool on = light.GetBool("isOn");
			// State unchanged: the round is over once at least one symbol is read and the light
			// has been off for more than 1 s.
			if (on == was) return !on && !string.IsNullOrEmpty(morse) && Time.time - since > 1f;
			// An on after more than 1 s off starts a round and clears morse; flashes before that
			// aren't recorded.
			if (on && Time.time - since > 1f) morse = "";
			else if (!on && morse != null) morse += Time.time - since > 0.8f ? "1" : "0";
			was = on;
			since = Time.time;
			return false;
		}, 12f, GameScene.Dt));
		return morse;
	}

	[Fact]
	public void Module5SubmitsTheFlashedLettersLayoutToDisarmAndAnExtraButtonCostsTime()
	{
		Host.Fresh(52);
		ModuleType5 m = Play<ModuleType5>(5);
		Module mod = m.GetComponent<Module>();
		Transform submit = m.transform.Find("Submit");
		Animator light = Get<Animator>(m.morse, "_lightAnimator");
		string layout = Layouts[Flashes(light)];
		// extra is the first button the layout leaves out; pressing it too makes submit cost time,
		// and a second press on it lets the submit disarm.
		int extra = layout.IndexOf('0');
		for (int i = 0; i < 15; i++) if (layout[i] == '1' || i == extra) Press(m.buttons[i]);
		AssertPenalty(mod, () => Press(submit));
		Press(m.buttons[extra]);
		Press(submit);
		AssertDisarmed(mod, 1);
		Assert.False(light.GetBool("isOn"));
	}
}
