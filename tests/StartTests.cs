/*
 * Starts the game from a fresh host twice. The first launch goes to the how-to-play scene in
 * English and logs one first-launch event. Once the tutorial is marked seen, a reload reaches the
 * start scene without that event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchGoesToHowToPlayThenToTheMenuOnceTheTutorialIsSeen()
	{
		Host.Fresh();
		Host.StartGame();
		Assert.Equal("01a_HowToPlay", Engine.ActiveSceneName);
		Assert.Equal("en", PrefsManager.GetGameLanguage());
		Assert.Equal(1, Analytics.Events.Count(e => e.Key == "firstGameLaunched"));

		// The second launch keeps PlayerPrefs, as the device does.
		PrefsManager.SetTutorialViewed(true);
		Analytics.Events.Clear();
		Engine.LoadSceneNow(0);
		Assert.True(Engine.RunUntil(() => Engine.SceneLoads.Count > 3, 30f));
		Engine.Frame();
		Assert.Equal("01a_Start", Engine.ActiveSceneName);
		Assert.DoesNotContain(Analytics.Events, e => e.Key == "firstGameLaunched");
	}
}
