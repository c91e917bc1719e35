/*
 * Stand-in for the engine's static services: Time (the simulated clock), Debug (prints to standard
 * output), Application, Screen, SystemInfo, QualitySettings, Cursor, SleepTimeout, PlayerPrefs (a
 * dictionary kept for the process), Resources (assets the host registered) and Input (touches the
 * host set for this frame), with their enums and the inspector attributes.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM, tvOS }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
		Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float timeSinceLevelLoad { get { return Engine.time - Engine.levelLoadTime; } }
		/// <summary>
		/// This returns the simulated clock, not real elapsed time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return Engine.time; } }
	}

	public class Debug
	{
		/// <summary>
		/// This is fixed at true, while in Unity it depends on the build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception)
		{
			Engine.Exceptions.Add(exception);
			Console.WriteLine("Exception: " + exception);
		}
	}

	public class Application
	{
		/// <summary>A desktop player; the host may set the platform a build is made for.</summary>
		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static string identifier { get; set; }
		public static string version { get; set; }
		/// <summary>Every address the game opened, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested { get; private set; }

		/// <summary>
		/// The address is recorded and printed, not opened as Unity would.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("OpenURL: " + url); }
		/// <summary>
		/// The player keeps running; the only effect is the QuitRequested flag.
		/// </summary>
		public static void Quit() { QuitRequested = true; Console.WriteLine("Application.Quit"); }

		internal static void ResetForHost()
		{
			platform = RuntimePlatform.LinuxPlayer;
			systemLanguage = SystemLanguage.English;
			identifier = "com.example.bombgame";
			version = "1.0.0";
			OpenedURLs.Clear();
			QuitRequested = false;
		}
		static Application() { ResetForHost(); }
	}

	public class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// Unity's Screen.width and height are read-only; here the host sets them.
		/// </summary>
		internal static void ResetForHost() { width = 1920; height = 1080; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public class SleepTimeout
	{
		public static int NeverSleep { get { return -1; } }
		public static int SystemSetting { get { return -2; } }
	}

	public class SystemInfo
	{
		public static string deviceModel { get { return "Desktop PC"; } }
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public class Cursor
	{
		public static bool visible { get; set; } = true;
	}

	public class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory for the process only and are never written to disk as in Unity.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }

		internal static void ResetForHost() { prefs.Clear(); }
	}

	/// <summary>A text asset the host registers.</summary>
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			return Engine.assets.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// The operation is already done, and no asset is unloaded.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
		/// <summary>
		/// This does nothing, where Unity would unload the asset.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Input
	{
		static Touch[] current = new Touch[0];
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }

		/// <summary>The host sets the touches of the next frame; they are cleared after it.</summary>
		public static void SetTouches(params Touch[] frameTouches) { current = frameTouches ?? new Touch[0]; }
		internal static void EndFrame() { current = new Touch[0]; }
		internal static void ResetForHost() { current = new Touch[0]; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } public SpaceAttribute() { } }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
