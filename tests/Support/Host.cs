/*
 * The host's part shared by the tests: a fresh player (engine, PlayerPrefs, services) with the game's
 * own process-wide singletons (AppState, AppModel, ModuleDefinitions) as a new launch has them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	public static void Fresh(int seed = 1)
	{
		Engine.Reset();
		Random.InitState(seed);
		ResetFields(AppState.Instance, new AppState());
		ResetFields(AppModel.Instance, System.Activator.CreateInstance(typeof(AppModel), true));
		ModuleDefinitions.modulesList.Clear();
	}

	static void ResetFields(object target, object fresh)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			f.SetValue(target, f.GetValue(fresh));
		}
	}

	/// <summary>Runs the first scene until the game asks for its next one.</summary>
	public static void StartGame()
	{
		FirstScene.Register();
		Engine.LoadSceneNow(0);
		Assert.True(Engine.RunUntil(() => Engine.SceneLoads.Count > 1, 30f), "the first scene asked for no next scene");
		Engine.Frame();
	}
}

/// <summary>A store that pays every purchase: tests only. The game's own IAP_Manager.ProcessPurchase unlocks.</summary>
public class PayingStore : IStore
{
	public void Purchase(Product product, IStoreListener listener) { listener.ProcessPurchase(new PurchaseEventArgs(product)); }
}
