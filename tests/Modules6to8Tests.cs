/*
 * Drives the trap button, wires and electric lock modules through a scripted game scene and checks
 * when each one disarms or costs time. Play resets the host with a seed, registers the prefabs and
 * calls G.Play, so the same seed rebuilds the same layout. DisarmDummy taps the Right control of
 * the module in slot 1 or 2 and waits. CostsTime wraps a wrong move and expects one more disarm
 * fail plus the timer's fast run-off. The lock tests feed raw multi-touch frames through Fingers
 * and Drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using G = GameScene;

public class Modules6to8Tests
{
	const string M6 = "_Prefabs/ModuleType6", M7 = "_Prefabs/ModuleType7", M8 = "_Prefabs/ModuleType8";

	/// <summary>
	/// The prefabs are registered after Host.Fresh and before G.Play so the game can load these
	/// paths; the module returned is the one in slot 0, which holds the first path given.
	/// </summary>
	static Module Play(int seed, params string[] modules)
	{
		Host.Fresh(seed);
		ModulePrefabs6to8.Register();
		G.Play(G.Normal, modules);
		return G.ModuleIn(0);
	}

	static void DisarmDummy(int slot) { G.ZoomTo(slot); G.Tap(G.ModuleIn(slot).transform.Find("Right").gameObject); G.Run(3.5f); }

	/// <summary>Runs the step: the module fails once more, and the countdown, standing meanwhile, runs the penalty off
	/// fast (its fast-time sound), then ticks on at once.</summary>
	static void CostsTime(Module m, int penalty, Action step)
	{
		int fails = m.noOfDisarmFails;
		AudioSource a = G.Timer.GetComponent<AudioSource>();
		step();
		Assert.True(Engine.RunUntil(() => m.noOfDisarmFails == fails + 1, 2f, G.Dt));
		Assert.Equal("disarmFail", m.transform.parent.Find("ArmIndicator").GetComponent<Animator>().TriggerLog.Last());
		// The time left is read after the fail shows but before the timer's sound starts, so the
		// drop measured below covers the whole run-off.
		int left = G.Timer.currentTimeLeft;
		Assert.True(Engine.RunUntil(() => a.isPlaying, 2f, G.Dt));
		Assert.True(Engine.RunUntil(() => !a.isPlaying, 5f, G.Dt));
		// The drop is the penalty plus the one second that ticks on after it: with 300 s left and
		// a penalty of 10, the timer must read 289.
		Assert.Equal(penalty + 1, left - G.Timer.currentTimeLeft);
	}

	// ---------- 6: trap button ----------

	[Fact]
	public void TrapButtonHeldOver3sOnceTheOthersAreDisarmedDisarmsAShortPressCostsTime()
	{
		// A 3.2 s hold is enough here only because the modules in slots 1 and 2 were disarmed
		// first.
		Module m = Play(1, M6);
		DisarmDummy(1);
		DisarmDummy(2);
		G.ZoomTo(0);
		G.Hold(m.transform.Find("Button").gameObject, 3.2f);
		G.Run(1f);
		Assert.False(m.isArmed);
		Assert.Contains("armOff", m.transform.parent.Find("ArmIndicator").GetComponent<Animator>().Triggers);

		m = Play(1, M6);
		DisarmDummy(1);
		DisarmDummy(2);
		G.ZoomTo(0);
		CostsTime(m, 10, () => G.Tap(m.transform.Find("Button").gameObject));
		Assert.True(m.isArmed);
	}

	[Fact]
	public void TrapButtonShowsItsTextInAGameWithoutTheDebugPanel()
	{
		Host.Fresh(1);
		ModulePrefabs6to8.Register();
		// The handler is attached before G.Play, so it runs when the game scene becomes active;
		// the button's text must still be one of the module's own sprites, with no exception
		// logged.
		UnityEngine.SceneManagement.SceneManager.activeSceneChanged += (from, to) => G.Find("DebugInfoPanel").SetActive(false);
		G.Play(G.Normal, M6);
		ModuleType6 m = G.ModuleIn(0).GetComponent<ModuleType6>();
		Assert.Contains(m.GetComponentInChildren<Type6Button>().textRenderer.sprite, m.buttonTexts);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TrapButtonHeldWhileAnotherModuleIsArmedFailsAndOnlyTheFirstReleaseCounts()
	{
		Module m = Play(1, M6);
		G.ZoomTo(0);
		// Slots 1 and 2 are still armed at this point, so even a 3.5 s hold counts as a fail.
		CostsTime(m, 10, () => G.Hold(m.transform.Find("Button").gameObject, 3.5f));
		G.ZoomOut();
		DisarmDummy(1);
		DisarmDummy(2);
		G.ZoomTo(0);
		// This is the same hold with the other modules disarmed, and the asserts below expect
		// neither a disarm nor a second fail.
		G.Hold(m.transform.Find("Button").gameObject, 3.5f);
		G.Run(2f);
		Assert.True(m.isArmed);
		Assert.Equal(1, m.noOfDisarmFails);
	}

	// ---------- 7: wires ----------

	static T07Wire[] Wires(Module m) { return m.GetComponentsInChildren<T07Wire>(); }

	static void PressRequiredPlates(Module m)
	{
		foreach (T07Wire w in Wires(m))
			foreach (T07ConnectorPlate p in new[] { w.myPlusConnector, w.myMinusConnector })
				if (p.isRequired) G.Tap(p);
	}

	[Fact]
	public void WiresDisarmOnceTheRequiredPlatesArePressedAndTheRequiredWiresCutAnOtherWireCostsTime()
	{
		Module m = Play(1, M7);
		G.ZoomTo(0);
		T07Wire[] wires = Wires(m);
		T07Wire other = wires.First(w => !w.isRequired);
		PressRequiredPlates(m);
		// Only the plus plates are checked: each one must be pressed exactly when it is required.
		Assert.All(wires, w => Assert.Equal(w.myPlusConnector.isRequired, w.myPlusConnector.isPressed));
		CostsTime(m, 10, () => G.Tap(other));
		Assert.True(other.wasCut);
		T07Wire[] required = wires.Where(w => w.isRequired).ToArray();
		foreach (T07Wire w in required) G.Tap(w);
		G.Run(1f);
		Assert.False(m.isArmed);
		Assert.Equal(1, m.noOfDisarmFails);
	}

	[Fact]
	public void WiresCutWithMissingOrExtraPlatesEachCostTimeYetTheLastRequiredCutStillDisarms()
	{
		Module m = Play(3, M7);
		G.ZoomTo(0);
		T07Wire[] required = Wires(m).Where(w => w.isRequired).ToArray();
		// Seed 3 gives at least three required wires, so the loop has one cut with no plates
		// pressed and at least one cut with an extra plate pressed.
		Assert.True(required.Length > 2);
		for (int i = 0; i < required.Length - 1; i++)
		{
			CostsTime(m, 10, () => G.Tap(required[i]));
			Assert.True(m.isArmed);
			// First no plate pressed, then the required ones and one more.
			if (i == 0) { PressRequiredPlates(m); G.Tap(Wires(m).Select(w => w.myMinusConnector).First(p => !p.isRequired)); }
		}
		G.Tap(required.Last());
		G.Run(1f);
		// Every cut counts as a fail, the last one included: with three required wires, two cuts
		// in the loop plus the last make 3, and the module still disarms.
		Assert.Equal(required.Length, m.noOfDisarmFails);
		Assert.False(m.isArmed);
	}

	[Fact]
	public void WireSetupComesFromTableAForExplosives013AndTableBFor24()
	{
		Play(5, M7);
		InitialExplosive explosive = UnityEngine.Object.FindObjectOfType<InitialExplosive>();
		for (int type = 0; type < 5; type++)
		{
			// The debug panel's path: a chosen explosive, then a new module in the slot.
			explosive.GenerateDebugExplosive(type);
			// Replacing slot 0's module after changing the explosive makes the new module build
			// its wires for that explosive, and the frame lets it run its set-up.
			G.Manager.GenerateDebugModule(0, Resources.Load(M7) as GameObject);
			Engine.Frame(G.Dt);
			Module m = G.ModuleIn(0);
			ModuleType7 t7 = m.GetComponent<ModuleType7>();
			string table = type == 2 || type == 4 ? "possibleWireSetupsB" : "possibleWireSetupsA";
			// The private table is read by reflection, and the module's exampleIndex picks the
			// row. The row has four '/'-separated fields: the slot colours, then the slots whose
			// plus plate, minus plate and wire are required.
			string[] row = ((string[])typeof(ModuleType7).GetField(table, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t7))[m.exampleIndex].Split('/');
			int[] colors = row[0].Split(',').Select(int.Parse).ToArray();
			for (int i = 0; i < 6; i++)
			{
				T07Wire w = t7.wireSlots[i].GetComponentInChildren<T07Wire>();
				// A colour of -1 marks an empty slot, which must hold no wire.
				Assert.Equal(colors[i] == -1, w == null);
				if (w == null) continue;
				Assert.Equal(t7.possibleWireColors[colors[i]], w.insulationBody.color);
				Assert.Equal(row[1].Split(',').Contains(i + ""), w.myPlusConnector.isRequired);
				Assert.Equal(row[2].Split(',').Contains(i + ""), w.myMinusConnector.isRequired);
				Assert.Equal(row[3].Split(',').Contains(i + ""), w.isRequired);
			}
		}
	}

	// ---------- 8: electric locks ----------

	static Vector2 Screen(Vector3 world) { return G.Camera.WorldToScreenPoint(world); }
	static void Fingers(params UnityEngine.Touch[] touches) { Input.SetTouches(touches); Engine.Frame(G.Dt); }
	static UnityEngine.Touch F(int id, Vector2 p, TouchPhase phase) { return new UnityEngine.Touch(id, p, phase); }

	/// <summary>Finger 0 grabs the plate and drags it up by dy in small steps; it stays down at the returned point.</summary>
	static Vector2 Drag(Type8ContactPlate plate, float dy)
	{
		Vector3 start = plate.transform.position;
		Fingers(F(0, Screen(start), TouchPhase.Began));
		// The finger moves in 0.05 steps, and the 0.01 slack keeps the last step despite float
		// sums. For dy 0.2 this gives moves at 0.05, 0.10, 0.15 and 0.20.
		for (float d = 0.05f; d < dy + 0.01f; d += 0.05f) Fingers(F(0, Screen(start + new Vector3(0f, d)), TouchPhase.Moved));
		return Screen(start + new Vector3(0f, dy));
	}

	/// <summary>Pulls the lock's plates apart, taps its isolator in between with a second finger, lets go: it stays broken.</summary>
	static void BreakLock(Type8ContactPlate north)
	{
		Vector2 held = Drag(north, 0.2f);
		Vector2 iso = G.ScreenPoint(north.transform.parent.parent.Find("Isolator").gameObject);
		// The second finger taps while finger 0 stays down, so the plates are still apart when the
		// isolator goes in.
		Fingers(F(0, held, TouchPhase.Stationary), F(1, iso, TouchPhase.Began));
		Fingers(F(0, held, TouchPhase.Stationary), F(1, iso, TouchPhase.Ended));
		Fingers(F(0, held, TouchPhase.Ended));
		G.Run(1f);
	}

	[Fact]
	public void LocksDisarmWhenExactlyTheBreakLocksArePulledApartAndTheSwitchPressedAWrongSetCostsTime()
	{
		Module m = Play(2, M8);
		G.ZoomTo(0);
		// The manual's rows for the symbols seed 2 shows: true, break the lock's current; false, let it pass.
		Dictionary<string, bool> manual = new Dictionary<string, bool> { { "break3", true }, { "break4", true }, { "pass0", false }, { "pass2", false }, { "pass3", false } };
		bool[] brk = m.GetComponent<ModuleType8>().symbolPlaceholders.Select(s => manual[s.sprite.name]).ToArray();
		Type8AnswerPlates answer = m.GetComponentInChildren<Type8AnswerPlates>();
		Type8ContactPlate[] north = answer.northPlates;
		GameObject sw = m.GetComponentInChildren<T08SingleSwitchOnPlate>().gameObject;
		CostsTime(m, 10, () => G.Tap(sw));
		// The first lock that should pass is broken as well, so the set has one lock too many.
		int pass = Array.IndexOf(brk, false);
		for (int i = 0; i < 5; i++) if (brk[i] || i == pass) BreakLock(north[i]);
		Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(brk[i] || i == pass, north[i].lockBroken && north[i].myTwin.lockBroken));
		CostsTime(m, 10, () => G.Tap(sw));
		// A second tap on the pass lock's isolator takes it out: the plates close again.
		G.Tap(north[pass].transform.parent.parent.Find("Isolator").gameObject);
		G.Run(2f);
		Assert.False(north[pass].lockBroken || north[pass].myTwin.lockBroken);
		Assert.True(m.isArmed);
		G.Tap(sw);
		G.Run(1f);
		Assert.False(m.isArmed);
		Assert.Equal(2, m.noOfDisarmFails);
	}

	[Fact]
	public void LockPlateDraggedIntoItsBuzzWireCostsTimeAndSpringsBack()
	{
		Module m = Play(2, M8);
		G.ZoomTo(0);
		Type8ContactPlate north = m.GetComponentInChildren<Type8AnswerPlates>().northPlates[0];
		CostsTime(m, 1, () =>
		{
			// The drag goes to 0.4 instead of BreakLock's 0.2, far enough to spawn a spark, and
			// the penalty is 1 s.
			Vector2 held = Drag(north, 0.4f);
			Assert.NotNull(G.Find("Spark(Clone)"));
			Fingers(F(0, held, TouchPhase.Ended));
		});
		G.Run(1f);
		// After release the plate must be back within 0.01 of height 0, with neither plate of its
		// lock broken.
		Assert.InRange(north.transform.localPosition.y, -0.01f, 0.01f);
		Assert.False(north.lockBroken || north.myTwin.lockBroken);
		Assert.True(m.isArmed);
	}
}
