/*
 * The host's part for the game's first scene (build index 0): it lays out, in code, the persistent
 * objects that the scene holds, as the engine would load them. Shared by the example and the tests.
 */
using UnityEngine;

public static class FirstScene
{
	public const string Name = "00_Splash";

	/// <summary>Registers the first scene with the stand-in engine as build index 0.</summary>
	public static void Register()
	{
		Engine.RegisterScene(0, Name, Build);
	}

	public static void Build()
	{
		GameObject sound = new GameObject("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.sfxChannels = new AudioSource[4];
		for (int i = 0; i < soundManager.sfxChannels.Length; i++)
		{
			GameObject channel = new GameObject("SfxChannel" + i);
			channel.transform.SetParent(sound.transform);
			soundManager.sfxChannels[i] = channel.AddComponent<AudioSource>();
		}
		GameObject music = new GameObject("MusicSource");
		music.transform.SetParent(sound.transform);
		soundManager.musicSource = music.AddComponent<AudioSource>();

		GameObject splash = new GameObject("SplashScreen");
		SplashScreen splashScreen = splash.AddComponent<SplashScreen>();
		splashScreen.splashScreenMusic = new AudioClip("SplashMusic", 3f);
		splashScreen.splashScreenDuration = 3f;
		splashScreen.delayTillUnityLogoAppear = 1f;
		GameObject logo = new GameObject("EngineLogo");
		logo.transform.SetParent(splash.transform);
		logo.AddComponent<Animator>();

		new GameObject("InitialConfig").AddComponent<InitialConfig>();
		new GameObject("IAP_Manager").AddComponent<IAP_Manager>();
		new GameObject("FacebookManager").AddComponent<FacebookManager>();
		new GameObject("SocialManager").AddComponent<SocialManager>();
		new GameObject("GlobalStatsDisplayer").AddComponent<GlobalStatsDisplayer>();
	}
}
