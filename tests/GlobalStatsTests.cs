/*
 * Drives the stats scene against a local stats server and checks what its feed shows. With eight
 * numbers, the served values appear one line at a time, at least a second apart. A second download
 * 600 s later brings per-day rates, and each line then grows every second. Seven numbers, or no
 * server at launch, leave the feed empty while the scene stays active. The static array last keeps
 * each text slot's previous contents so NextLine can spot a slot going from empty to filled, and
 * each test that calls NextLine first resets it to null.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GlobalStatsTests
{
	/// <summary>
	/// Previous text of each slot, compared on every polled frame; it is null until the first
	/// NextLine call sizes it to StatsScene.Texts.
	/// </summary>
	static string[] last;

	/// <summary>Runs frames until a slot starts a new line; gives the slot's index.</summary>
	static int NextLine(float maxSeconds)
	{
		last = last ?? new string[StatsScene.Texts.Count];
		int found = -1;
		Engine.RunUntil(() =>
		{
			for (int i = 0; i < last.Length; i++)
			{
				string now = StatsScene.Texts[i].text;
				// Only an empty-to-filled change counts, and only the first such slot in a frame
				// is taken; every slot still updates last, so a second new line isn't reported on
				// the next call.
				if (last[i] == "" && now != "" && found < 0) found = i;
				last[i] = now;
			}
			return found >= 0;
		}, maxSeconds, 0.05f);
		return found;
	}

	[Fact]
	public void FeedShowsServedStatsOneLineAtATimeGrowsThemEachSecondAndDownloadsAgainAfter600s()
	{
		Host.Fresh();
		last = null;
		using (StatsServer server = new StatsServer("1200-0-5400-0-320-0-910-0"))
		{
			StatsScene.Open(3);
			Assert.Equal(1, server.Requests);
			List<string> shown = new List<string>();
			// Starting at -10 lets the first line pass the one-second gap check.
			float lastTime = -10f;
			for (int n = 0; n < 5; n++)
			{
				int slot = NextLine(10f);
				Assert.True(slot >= 0);
				Assert.True(Time.time - lastTime >= 1f, "lines start one at a time");
				lastTime = Time.time;
				shown.Add(StatsScene.Texts[slot].text);
			}
			Assert.Equal(new[] { "Civilian casualties: 1200", "Civilians saved: 5400", "Bombs exploded: 320", "Bombs defused: 910", "Bombs faced: 1230" }, shown);

			// Per day 86400 is one per second: 1, 2, 3, 4 (and 7 for all bombs).
			server.Body = "2000-86400-6000-172800-400-259200-1000-345600";
			Assert.True(Engine.RunUntil(() => server.Requests == 2, 700f, 0.05f));
			Assert.InRange(Time.time, 601f, 602.5f); // 600 s after the first download, at the update loop's first tick
			Engine.Run(0.1f, 0.05f); // the answer is read on the next frame
			Dictionary<string, int[]> served = new Dictionary<string, int[]> {
				{ "Civilian casualties", new[] { 2000, 1 } }, { "Civilians saved", new[] { 6000, 2 } }, { "Bombs exploded", new[] { 400, 3 } },
				{ "Bombs defused", new[] { 1000, 4 } }, { "Bombs faced", new[] { 1400, 7 } } };
			for (int n = 0; n < 5; n++)
			{
				TMPro.TextMeshProUGUI text = StatsScene.Texts[NextLine(10f)];
				string[] parts = text.text.Split(": ");
				int[] baseAndRate = served[parts[0]];
				int value = int.Parse(parts[1]);
				// Growth must be whole steps within 30 of them: Bombs faced at base 1400 and rate
				// 7 may read 1414 but never 1415.
				Assert.InRange(value, baseAndRate[0], baseAndRate[0] + 30 * baseAndRate[1]);
				Assert.Equal(0, (value - baseAndRate[0]) % baseAndRate[1]);
				// Waits just over a second for the text to change, then requires exactly one step
				// more.
				Assert.True(Engine.RunUntil(() => text.text != parts[0] + ": " + value, 1.06f, 0.05f), "grows within a second");
				Assert.Equal(parts[0] + ": " + (value + baseAndRate[1]), text.text);
			}
			Assert.Equal(2, server.Requests);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void WithFewerThanEightNumbersNoFeedLineShowsAndTheGameGoesOn()
	{
		Host.Fresh();
		using (new StatsServer("1200-0-5400-0-320-0-910"))
		{
			StatsScene.Open(3);
			// Seven numbers instead of eight: no line may appear within 30 s, and the stats scene
			// must still be active.
			Assert.False(Engine.RunUntil(() => StatsScene.Lines().Length > 0, 30f, 0.05f));
			Assert.Equal(StatsScene.Name, Engine.ActiveSceneName);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void WithNoServerAtLaunchTheGameGoesOnAndTheNextDownloadShowsTheServedStats()
	{
		Host.Fresh();
		last = null;
		using (StatsServer server = new StatsServer(null))
		{
			StatsScene.Open(3);
			Assert.False(Engine.RunUntil(() => StatsScene.Lines().Length > 0, 30f, 0.05f));
			Assert.Equal(StatsScene.Name, Engine.ActiveSceneName);
			// The server only starts answering here, so the feed fills from the next periodic
			// download rather than from the failed one at launch.
			server.Listen("1200-0-5400-0-320-0-910-0");
			Assert.True(Engine.RunUntil(() => server.Requests == 1, 700f, 0.05f));
			Assert.Equal("Civilian casualties: 1200", StatsScene.Texts[NextLine(10f)].text);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
