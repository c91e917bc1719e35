/*
 * Tests for the bomb round, built on GameScene's helpers (aliased as G). Tests register dummy
 * module prefabs, load or play a round with a difficulty and module paths, then tap, zoom, hold
 * and advance time. They check module choice and the starting time budget, the starting story, the
 * cover screws, the countdown with its penalties, both endings with their stored totals and
 * analytics events, the quit dialog, the stress effects and the debug tools. Hidden state is read
 * by reflection. Animation events are sent by hand with SendMessage at the point where the clip
 * would fire them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using G = GameScene;

public class BombRoundTests
{
	/// <summary>
	/// Takes the last event with this key, so the most recent send wins when a key repeats.
	/// </summary>
	static IDictionary<string, object> Event(string key) { return Analytics.Events.Last(e => e.Key == key).Value; }
	/// <summary>
	/// Reads TouchInput2D's private isRaycasting flag by reflection to tell whether touches are
	/// being handled.
	/// </summary>
	static bool Raycasting(TouchInput2D t) { return (bool)typeof(TouchInput2D).GetField("isRaycasting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t); }
	static string Text(string name) { return G.Find(name).GetComponent<TMP_Text>().text; }
	static Animator Anim(string name) { return G.Find(name).GetComponent<Animator>(); }
	static GameObject Part(int slot, string name) { return G.ModuleIn(slot).transform.Find(name).gameObject; }
	/// <summary>
	/// Zooms to the slot, taps its Right part and runs 3.5 s. The tests show a Right tap disarming,
	/// while a Wrong tap counts a fail.
	/// </summary>
	static void Disarm(int slot) { G.ZoomTo(slot); G.Tap(Part(slot, "Right")); G.Run(3.5f); }

	[Fact]
	public void RoundSetUpPicksModulesForTheVersionStateAndDifficultyAndTheTicksStartTheCountdown()
	{
		Host.Fresh();
		List<ModuleDeffinition> all = ModuleDefinitions.ModuleListForVersionState(true);
		// A dummy is registered for every path of the full list, so whichever modules the round
		// picks can load.
		for (int i = 0; i < all.Count; i++) G.RegisterDummies(10 + i, all[i].LoadPath);
		AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Begginer;
		G.Load();
		// A free player's beginner modules: 7, 9 and 12 (10+6, 10+8 and 10+11 seconds) plus 25 s.
		Assert.Equal(new[] { "_Prefabs/ModuleType12", "_Prefabs/ModuleType7", "_Prefabs/ModuleType9" }, Enumerable.Range(0, 3).Select(i => G.ModuleIn(i).moduleName).OrderBy(n => n));
		// 16 + 18 + 21 + 25 = 80 seconds at load.
		Assert.Equal(16 + 18 + 21 + 25, G.Timer.currentTimeLeft);
		// The timer has not started 3.9 s in, then starts within the next 3 s, with the ticks
		// audio inside the checked sample window.
		G.Run(3.9f);
		Assert.False(G.Timer.isTimerStarted);
		Assert.True(Engine.RunUntil(() => G.Timer.isTimerStarted, 3f, G.Dt));
		Assert.InRange(MenuBackgroundTicks.Instance.ticksAudioSource.timeSamples, 44101, 79999);
		G.Run(2.5f);
		// 80 minus two counted seconds leaves 78 after another 2.5 s.
		Assert.Equal(78, G.Timer.currentTimeLeft);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CustomModulesFillTheSlotsInOrderWithTheTimesOfTheTimeDifficulty()
	{
		Host.Fresh();
		string[] paths = { "_Prefabs/ModuleType3", "_Prefabs/ModuleType1", "_Prefabs/ModuleType5", "_Prefabs/ModuleType2" };
		G.RegisterDummies(100, paths);
		// Challenge times 40 to 43 are written into the registered prefabs before the load, so the
		// instantiated copies carry them.
		for (int i = 0; i < 4; i++) Resources.Load<GameObject>(paths[i]).GetComponent<Module>().challangeTimeToDisarm = 40 + i;
		AppState.Instance.currentTimeDifficulty = TimeDifficulty.Challenge;
		G.Load(G.Challenge, paths);
		// Custom paths fill slots 0 to 3 in the given order, and the budget is 40 + 41 + 42 + 43 +
		// 25 = 191.
		Assert.Equal(paths, Enumerable.Range(0, 4).Select(i => G.ModuleIn(i).moduleName));
		Assert.Equal(40 + 41 + 42 + 43 + 25, G.Timer.currentTimeLeft);
	}

	[Fact]
	public void StartingStoryShowsAVenueOfTheTimeDifficultyAndOkHandsOverTheBomb()
	{
		Host.Fresh(3);
		AppState.Instance.currentTimeDifficulty = TimeDifficulty.Challenge;
		G.Load(G.Normal, G.Dummy);
		Venue v = AppState.Instance.currentVenue;
		LanguageManager lm = LanguageManager.Instance;
		Assert.Equal(TimeDifficulty.Challenge, v.VenueDifficulty);
		Assert.Equal(lm.GetTextValue(v.VenueStartingDescriptionKey), Text("VenueDescription"));
		Assert.Equal(lm.GetTextValue(v.VenueTiNTMessageKey), Text("TintMessage"));
		Assert.Equal(lm.GetTextValue(v.EvacuationAllowed ? "2_STARTING_STORY_EVACUATION_UNDER_WAY" : "2_STARTING_STORY_EVACUATION_IMPOSSIBLE"), Text("EvacStatus"));
		CivilianCasulties civ = Object.FindObjectOfType<CivilianCasulties>();
		// The starting civilian count lies within the venue's range, and the kill count label
		// holds the remaining count as a whole number.
		Assert.InRange(civ.startingCivilians, v.MinStartCivilians, v.MaxStartCivilians);
		Assert.Contains(((int)civ.remainingCivilians).ToString(), Text("KillCount"));
		G.Run(0.3f);
		G.Tap(G.Find("SkipPanel"));
		Assert.False(G.Find("SkipPanel").activeInHierarchy);
		Assert.Equal(G.GuiLayer, G.Find("OkButton").layer);
		Assert.Contains("show", Anim("TintMessage").Triggers);
		// A screw tap before OK does nothing. After OK the story closes within 2 s, and one second
		// later the same tap unscrews.
		CoverScrew screw = Object.FindObjectOfType<CoverScrew>();
		G.Tap(screw);
		Assert.False(screw.unScrewed);
		G.Tap(G.Find("OkButton"));
		Assert.True(Engine.RunUntil(() => G.Overlay.StartingStoryClosed, 2f, G.Dt));
		// Destroy takes effect at the end of a frame, so the Null check needs this extra frame.
		Engine.Frame();
		Assert.Null(G.Find("StartingStory"));
		Assert.False(G.Camera.GetComponent<Animator>().GetBool("lightFail1"));
		Assert.Equal(G.GuiLayer, G.Find("QuitButton").layer);
		Assert.False(civ.isStartingStoryVisible);
		G.Run(1f);
		Assert.True(G.Find("Heart").GetComponent<Image>().color.a > 0f);
		G.Tap(screw);
		Assert.True(screw.unScrewed);
	}

	[Fact]
	public void TheLastScrewMovesTheCoverAwayStartsTheDefuseTimerAndFreesTheNavButtons()
	{
		Host.Fresh(5);
		G.Load(G.Normal, G.Dummy);
		G.SkipStory();
		Cover def = G.Cover.covers[G.Cover.CoverTypeIndex];
		Assert.Equal(def.PrefabPath.Split('/').Last() + "(Clone)", G.Cover.transform.GetChild(0).name);
		Assert.Equal(def.BorderCoverPrefab.Split('/').Last() + "(Clone)", G.Find("BorderCover").transform.GetChild(0).name);
		CoverScrew[] screws = Object.FindObjectsOfType<CoverScrew>();
		// Covers whose name ends in 6 carry six screws, and the rest carry four.
		Assert.Equal(def.CoverName.EndsWith("6") ? 6 : 4, screws.Length);
		Animator coverAnim = G.Cover.GetComponent<Animator>();
		// The cover's moveAway trigger fires only after the last screw. DestroyScrew stands in for
		// each screw clip's end event.
		foreach (CoverScrew s in screws)
		{
			Assert.DoesNotContain("moveAway", coverAnim.Triggers);
			G.Tap(s);
			Assert.Contains("unscrew", s.GetComponent<Animator>().Triggers);
			s.SendMessage("DestroyScrew");
		}
		Assert.Contains("moveAway", coverAnim.Triggers);
		Assert.Contains(Analytics.Events, e => e.Key == "coverRemoved");
		// The nav buttons stay disabled after the cover moves, until the EnableNavButtons event
		// sent below.
		G.Run(1f);
		Assert.False(G.NavOf(0).GetComponent<BoxCollider2D>().enabled);
		foreach (string e in new[] { "EnableNavButtons", "AdjustTickSoundOnTimer", "DestroyCover" }) G.Cover.SendMessage(e);
		G.Run(0.6f);
		Assert.True(G.NavOf(0).GetComponent<BoxCollider2D>().enabled);
		Assert.False(G.Cover.isCoverOn);
		Assert.Equal(0, G.Cover.transform.childCount);
	}

	[Fact]
	public void NavButtonZoomsToItsModuleAndMakesItsPartsTouchableUntilZoomOut()
	{
		Host.Fresh();
		G.Play(G.Challenge, G.Dummy);
		// Zooming to slot 2 centres the camera there at size 2.2 and moves that module's Right
		// part to layer 9, while slot 0's stays on 2. It also disables the nav buttons. Zooming
		// out restores all three.
		G.ZoomTo(2);
		Assert.Equal((Vector2)G.Slots[2].position, (Vector2)G.Camera.transform.position);
		Assert.Equal(2.2f, G.Camera.orthographicSize);
		Assert.Equal(9, Part(2, "Right").layer);
		Assert.Equal(2, Part(0, "Right").layer);
		Assert.False(G.NavOf(0).GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(G.GuiLayer, G.Find("ZoomOutIcon").layer);
		Assert.Contains("enable", Anim("HelperTimer").Triggers);
		G.ZoomOut();
		Assert.Equal(Vector2.zero, (Vector2)G.Camera.transform.position);
		Assert.Equal(2, Part(2, "Right").layer);
		Assert.True(G.NavOf(0).GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void CountdownShowsTheTimeAFailCostsItsPenaltyAndTheEndExplodes()
	{
		Host.Fresh();
		G.Play(G.Normal, G.Dummy);
		CountDownTimer t = G.Timer;
		G.Run(2f);
		int left = t.currentTimeLeft;
		// The four digit sprites are named after minutes and seconds, two digits each: 75 s left
		// reads 01 and 15, so 0115.
		Assert.Equal((left / 60).ToString("00") + (left % 60).ToString("00"), string.Concat(t.digitPlaceholders.Select(d => d.sprite.name)));
		Assert.Equal((left / 60).ToString("00") + (left % 60).ToString("00"), Text("HelperFront") + Text("HelperBack"));
		G.ZoomTo(0);
		DistractionEffects fx = Object.FindObjectOfType<DistractionEffects>();
		float stress = fx.targetStress;
		left = t.currentTimeLeft;
		G.Tap(Part(0, "Wrong"));
		G.Run(2.5f);
		// The 11 to 13 s window covers the penalty plus the seconds that tick during the 2.5 s
		// run.
		Assert.InRange(left - t.currentTimeLeft, 11, 13);
		Assert.True(fx.targetStress > stress + 0.05f);
		Assert.Equal(1, G.ModuleIn(0).noOfDisarmFails);
		// The digits stay red until the ResetTimerColor clip event arrives.
		Assert.Equal(Color.red, t.digitPlaceholders[0].color);
		t.SendMessage("ResetTimerColor");
		Assert.Equal(Color.white, t.digitPlaceholders[0].color);
		Assert.Contains("disarmFail", G.Slots[0].Find("ArmIndicator").GetComponent<Animator>().Triggers);

		CivilianCasulties civ = Object.FindObjectOfType<CivilianCasulties>();
		// Runs up to 300 s until the countdown hits 0 and explodes. The remaining civilians become
		// the lost count, and one DummyModule event is logged per module.
		Assert.True(Engine.RunUntil(() => G.Find("ExplodePanel").activeInHierarchy, 300f, G.Dt));
		Assert.Equal(0, t.currentTimeLeft);
		Assert.Equal((int)civ.remainingCivilians, AppState.Instance.savedOrKilledCivilians);
		Assert.Equal(AppState.Instance.savedOrKilledCivilians, Event("civiliansLost")["lost"]);
		Assert.Equal(3, Event("bombExploded")["noOfModules"]);
		Assert.Equal("exploded", Event("gameEnded")["endType"]);
		Assert.Equal(3, Analytics.Events.Count(e => e.Key == "DummyModule"));
		// Registers the Lose builder first, so the load after the explosion can build that scene.
		Engine.RegisterScene(AfterRound.Lose, AfterRound.BuildLose);
		G.FinishExplosion();
		Assert.Equal("03b_Lose", Engine.ActiveSceneName);
		G.Run(4f);
		AudioSource music = SoundManager.Instance.musicSource;
		Assert.True(music.isPlaying && music.clip.name == "LoseMusic");
	}

	[Fact]
	public void DisarmingTheLastModuleWinsRecordsAndLoadsTheWinScreen()
	{
		Host.Fresh();
		PrefsManager.SetTotalGamesWonCount(2);
		PrefsManager.SetTotalSavedCivilians(100);
		G.Load(G.Normal, G.Dummy);
		G.SkipStory();
		// Play time is measured from cover removal. The recorded defuse time may fall up to a
		// second short of it.
		float coverOff = Time.timeSinceLevelLoad;
		G.RemoveCover();
		Disarm(0);
		Disarm(1);
		G.ZoomTo(2);
		G.Tap(Part(2, "Right"));
		G.Run(0.6f);
		float played = Time.timeSinceLevelLoad - coverOff;
		// Once the last module is disarmed, both touch inputs stop raycasting and the time left is
		// kept as timeToSpare.
		Assert.False(Raycasting(G.Touch) || Raycasting(G.GuiTouch));
		int left = G.Timer.currentTimeLeft;
		Assert.Equal(left, AppState.Instance.timeToSpare);
		Assert.InRange(AppState.Instance.lastDefuseTime, played - 1f, played);
		int saved = (int)Object.FindObjectOfType<CivilianCasulties>().startingCivilians;
		Assert.Equal(3, PrefsManager.GetTotalGamesWonCount());
		// A win saves every starting civilian: 100 stored plus this round's starting count.
		Assert.Equal(100 + saved, PrefsManager.GetTotalSavedCivilians());
		Assert.Equal(left, Event("bombDisarmed")["timeToSpare"]);
		Assert.Equal(saved, Event("civiliansSaved")["saved"]);
		Assert.Equal("disarmed", Event("gameEnded")["endType"]);
		Assert.Equal(3, Analytics.Events.Count(e => e.Key == "DummyModule" && (bool)e.Value["wasModuleDisarmed"]));
		// The countdown stays frozen while the camera moves to (0, 4). The timer then gets
		// switchOff before the fade loads the Win scene.
		G.Run(3f);
		Assert.Equal(left, G.Timer.currentTimeLeft);
		Assert.Equal(new Vector2(0f, 4f), (Vector2)G.Camera.transform.position);
		G.Run(1.5f);
		Assert.Contains("switchOff", G.Timer.GetComponent<Animator>().Triggers);
		G.FinishWinFade();
		Assert.Equal("03a_Win", Engine.ActiveSceneName);
	}

	[Fact]
	public void QuitDialogStopsTouchesKeepPlayingResumesAndConfirmExplodes()
	{
		Host.Fresh();
		G.Play(G.Normal, G.Dummy);
		G.Tap(G.Find("QuitButton"));
		G.Run(0.3f);
		Assert.True(G.Find("QuitDialog").activeInHierarchy);
		Assert.True(Anim("QuitOverlay").GetBool("showPopup"));
		// The open dialog stops raycasting and disables the nav buttons, and KeepPlaying restores
		// both.
		Assert.False(Raycasting(G.Touch));
		Assert.False(G.NavOf(0).GetComponent<BoxCollider2D>().enabled);
		G.Tap(G.Find("KeepPlaying"));
		G.Run(1f);
		Assert.False(Anim("QuitOverlay").GetBool("showPopup"));
		Assert.True(Raycasting(G.Touch));
		Assert.True(G.NavOf(0).GetComponent<BoxCollider2D>().enabled);
		G.Tap(G.Find("QuitButton"));
		G.Run(0.3f);
		// Confirming ends the game as userQuit and shows the explosion without any bombExploded
		// event.
		G.Tap(G.Find("QuitConfirm"));
		G.Run(0.3f);
		Assert.Equal("userQuit", Event("gameEnded")["endType"]);
		Assert.DoesNotContain(Analytics.Events, e => e.Key == "bombExploded");
		Assert.True(G.Find("ExplodePanel").activeInHierarchy);
		G.FinishExplosion();
		Assert.Equal("03b_Lose", Engine.ActiveSceneName);
	}

	[Fact]
	public void StressRisesAndBringsTheLightFailureDesaturationAndFisheyeWhichThePlayerCanUndo()
	{
		Host.Fresh(4);
		G.Play(G.Normal, G.Dummy);
		DistractionEffects fx = Object.FindObjectOfType<DistractionEffects>();
		Animator camAnim = G.Camera.GetComponent<Animator>();
		Animator pulse = G.Find("Heart").GetComponent<Animator>();
		float start = fx.targetStress;
		pulse.TriggerLog.Clear();
		G.Run(10f);
		// Ten seconds add 10 / (205 - 60) = 10 / 145, about 0.069, to targetStress, compared to
		// three decimals.
		Assert.Equal(10f / (205 - 60), fx.targetStress - start, 3);
		// The pulses counted in calm time are the baseline for the faster heartbeat checked later.
		int calmPulses = pulse.TriggerLog.Count;
		float before = fx.targetStress;
		Disarm(0);
		Assert.True(fx.targetStress < before - 0.1f);

		GameObject flash = G.Find("FlashlightStatus");
		// Three taps on FlashlightStatus clear lightFail1, and LightIsBack stands in for the
		// clip's end event.
		Assert.True(Engine.RunUntil(() => camAnim.GetBool("lightFail1"), 200f, G.Dt));
		Assert.Equal(G.GuiLayer, flash.layer);
		for (int i = 0; i < 3; i++) G.Tap(flash);
		Assert.False(camAnim.GetBool("lightFail1"));
		fx.SendMessage("LightIsBack");

		ColorCorrectionCurves cc = G.Camera.GetComponent<ColorCorrectionCurves>();
		// Desaturation arrives with stress at or above 0.8 and more than 30 s left. ReduceStress
		// then reaches the GUI layer with saturation at 0.
		Assert.True(Engine.RunUntil(() => cc.enabled, 200f, G.Dt));
		Assert.True(fx.CurrentStress >= 0.8f);
		Assert.True(G.Timer.currentTimeLeft > 30);
		GameObject reduce = G.Find("ReduceStress");
		Assert.True(Engine.RunUntil(() => reduce.layer == G.GuiLayer, 15f, G.Dt));
		Assert.Equal(0f, cc.saturation);
		pulse.TriggerLog.Clear();
		G.Run(10f);
		Assert.True(pulse.TriggerLog.Count > calmPulses);
		// Holding ReduceStress for 7.5 s returns it to layer 5, and colour correction turns off
		// with saturation back at 1.
		G.Hold(reduce, 7.5f);
		Assert.Equal(5, reduce.layer);
		Assert.True(Engine.RunUntil(() => !cc.enabled, 10f, G.Dt));
		Assert.Equal(1f, cc.saturation);

		// The fisheye arrives with 30 s or less left, with fishEye1 set and lightFail1 clear.
		Assert.True(Engine.RunUntil(() => G.Camera.GetComponent<Fisheye>().enabled, 200f, G.Dt));
		Assert.True(G.Timer.currentTimeLeft <= 30);
		Assert.True(camAnim.GetBool("fishEye1"));
		Assert.False(camAnim.GetBool("lightFail1"));
	}

	[Fact]
	public void WithDistractionsOffNoEffectComes()
	{
		// Each pass runs three short modules to an explosion. Fisheye and light failure appear
		// only when distractionEnabled is true.
		foreach (bool on in new[] { true, false })
		{
			Host.Fresh();
			AppState.Instance.distractionEnabled = on;
			G.RegisterDummies(1, "_Test/Short");
			G.Play(G.Normal, "_Test/Short", "_Test/Short", "_Test/Short");
			Assert.True(Engine.RunUntil(() => G.Find("ExplodePanel").activeInHierarchy, 60f, G.Dt));
			Assert.Equal(on, G.Camera.GetComponent<Fisheye>().enabled);
			Assert.Equal(on, G.Camera.GetComponent<Animator>().GetBool("lightFail1"));
		}
	}

	/// <summary>
	/// Builds the ModuleType6 prefab by hand: a Module root with HOLD and PRESS sprites, and one
	/// Button child whose Type6Button draws through a SpriteRenderer on that same child.
	/// </summary>
	static GameObject ModuleType6()
	{
		GameObject root = new GameObject("ModuleType6");
		root.AddComponent<Module>().moduleName = "ModuleType6";
		root.AddComponent<ModuleType6>().buttonTexts = new[] { new Sprite("HOLD"), new Sprite("PRESS") };
		GameObject b = new GameObject("Button");
		b.transform.SetParent(root.transform);
		b.AddComponent<Animator>();
		b.AddComponent<BoxCollider2D>();
		b.AddComponent<ClickableElement>();
		b.AddComponent<Type6Button>().textRenderer = b.AddComponent<SpriteRenderer>();
		return root;
	}

	[Fact]
	public void DebugGenerateButtonBuildsTheDropdownsChoiceForAFreePlayer()
	{
		Host.Fresh(2);
		Engine.RegisterPrefab("_Prefabs/ModuleType6", ModuleType6);
		G.RegisterDummies(30, ModuleDefinitions.ModuleListForVersionState(true).Select(d => d.LoadPath).ToArray());
		G.Load();
		DebugGenerateButton gen = Object.FindObjectOfType<DebugGenerateButton>();
		Dropdown[] types = Object.FindObjectsOfType<DebugSlotPickersBehaviour>().Select(p => p.typeDropdown).ToArray();
		Assert.Equal(3, types.Length);
		types[1].value = types[1].options.IndexOf("ModuleType6");
		// Each dropdown value is one above the index applied: cover 2 gives 1, battery 4 gives 3,
		// serial 3 gives 2 and explosive 2 gives 1.
		gen.coverDropdown.value = 2;
		gen.batteryDropdown.value = 4;
		gen.serialDropdown.value = 3;
		gen.explosiveDropdown.value = 2;
		gen.GenerateNewModules(); // the UI button's onClick
		Engine.Frame();
		Assert.Equal(1, G.Cover.CoverTypeIndex);
		MainBattery battery = Object.FindObjectOfType<MainBattery>();
		Assert.Equal(3, battery.batteryTypeIndex);
		Assert.Equal("Batteries/Quad9V(Clone)", battery.transform.GetChild(0).name);
		Assert.Equal(2, Object.FindObjectOfType<MainSerialNumber>().serialNoIndex);
		Assert.Equal(1, Object.FindObjectOfType<InitialExplosive>().explosiveTypeIndex);
		Assert.Equal("ModuleType6", G.ModuleIn(1).moduleName);
		// The timer is rebuilt from the new modules: their TimeToDisarm values summed, plus 25.
		Assert.Equal(G.ModuleIn(0).TimeToDisarm() + G.ModuleIn(1).TimeToDisarm() + G.ModuleIn(2).TimeToDisarm() + 25, G.Timer.currentTimeLeft);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DebugToolsShowTheModulesExamplesHideTheGuiAndWinAtOnce()
	{
		Host.Fresh();
		Engine.RegisterPrefab("_Prefabs/ModuleType6", ModuleType6);
		G.Play(G.Normal, "_Prefabs/ModuleType6");
		DebugInfoPanel info = Object.FindObjectOfType<DebugInfoPanel>();
		Assert.False(info.slotInfos[0].enabled);
		G.Tap(G.Find("QuitButton"));
		G.Run(0.3f);
		// The quit dialog's hidden button shows each slot's debug line, with the module name and
		// an example.
		G.Tap(G.Find("QuitHiddenButton"));
		Assert.True(info.slotInfos[0].enabled);
		Assert.StartsWith("M1: ModuleType6(Clone), EXAMPLE: ", info.slotInfos[0].text);

		// The prepare-screen button hides the debug lines, the GUI camera and the nav buttons'
		// children for a span between 11.5 and 12.1 s.
		G.Tap(G.Find("PrepareScreenHiddenButton"));
		Assert.False(info.slotInfos[0].enabled);
		Assert.False(G.GuiCamera.enabled);
		Assert.False(G.NavOf(0).transform.GetChild(0).gameObject.activeInHierarchy);
		G.Run(11.5f);
		Assert.False(G.GuiCamera.enabled);
		G.Run(0.6f);
		Assert.True(G.GuiCamera.enabled);
		Assert.True(G.NavOf(0).transform.GetChild(0).gameObject.activeInHierarchy);

		// AutoWin disarms every module and sends bombDisarmed within a second.
		G.Tap(G.Find("AutoWinButton"));
		G.Run(1f);
		Assert.All(Object.FindObjectsOfType<Module>(), m => Assert.False(m.isArmed));
		Assert.Contains(Analytics.Events, e => e.Key == "bombDisarmed");
	}
}
