/*
 * The example: starts the game at its first scene on the stand-in engine, runs frames on the
 * simulated clock until the game asks for its next scene, and prints which scene that is.
 */
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Engine.Reset();
		FirstScene.Register();
		Engine.LoadSceneNow(0);
		bool asked = Engine.RunUntil(() => Engine.SceneLoads.Count > 1, 30f);
		Engine.Frame();
		Console.WriteLine(asked
			? "The game asked for scene " + Engine.SceneLoads[1] + " after " + Time.time.ToString("F2") + " s; active scene: " + Engine.ActiveSceneName
			: "The game asked for no further scene.");
		return asked ? 0 : 1;
	}
}
