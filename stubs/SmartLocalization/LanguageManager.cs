// Stand-in for the SmartLocalization library's LanguageManager: loads the language files that ship with the
// game (SmartLocalizationLanguage/Language.<code>.resx next to the program), answers texts of the loaded
// language and switches language on request. A plain class, not a MonoBehaviour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
	public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

	public class LanguageManager
	{
		static LanguageManager instance;

		static readonly Dictionary<string, string> EnglishNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "en", "English" }, { "de", "German" }, { "fr", "French" }, { "es", "Spanish" }, { "it", "Italian" },
			{ "pt", "Portuguese" }, { "nl", "Dutch" }, { "pl", "Polish" }, { "ru", "Russian" }, { "tr", "Turkish" },
			{ "sv", "Swedish" }, { "ja", "Japanese" }, { "ko", "Korean" }, { "zh", "Chinese" },
		};

		readonly string folder = Path.Combine(AppContext.BaseDirectory, "SmartLocalizationLanguage");
		readonly List<SmartCultureInfo> supportedLanguages = new List<SmartCultureInfo>();
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		public static LanguageManager Instance
		{
			get
			{
				if (instance == null)
					instance = new LanguageManager();
				return instance;
			}
		}

		public static bool HasInstance
		{
			get { return instance != null; }
		}

		LanguageManager()
		{
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "Language.*.resx").OrderBy(f => f, StringComparer.Ordinal))
				{
					string code = Path.GetFileNameWithoutExtension(file).Substring("Language.".Length);
					string name;
					if (!EnglishNames.TryGetValue(code, out name))
						name = code;
					supportedLanguages.Add(new SmartCultureInfo(code, name));
				}
			}
			SmartCultureInfo english = Find("en");
			if (english != null)
				Load(english);
		}

		// The engine has no scenes to survive here: the instance is kept for the process until ResetForHost.
		public static void SetDontDestroyOnLoad()
		{
		}

		public List<SmartCultureInfo> GetSupportedLanguages()
		{
			return new List<SmartCultureInfo>(supportedLanguages);
		}

		// The supported language whose English name is the device's language (Application.systemLanguage), or null.
		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			string device = Application.systemLanguage.ToString();
			return supportedLanguages.FirstOrDefault(c => c.englishName == device);
		}

		public bool HasKey(string key)
		{
			return key != null && texts.ContainsKey(key);
		}

		// The loaded language's text, or null when the key is missing.
		public string GetTextValue(string key)
		{
			string value;
			if (key != null && texts.TryGetValue(key, out value))
				return value;
			return null;
		}

		public void ChangeLanguage(SmartCultureInfo cultureInfo)
		{
			ChangeLanguage(cultureInfo.languageCode);
		}

		// Loads the file of that language code and raises OnChangeLanguage; an unsupported code changes nothing.
		public void ChangeLanguage(string languageCode)
		{
			SmartCultureInfo culture = Find(languageCode);
			if (culture == null)
			{
				Debug.LogError("LanguageManager: language not supported: " + languageCode);
				return;
			}
			Load(culture);
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		SmartCultureInfo Find(string languageCode)
		{
			return supportedLanguages.FirstOrDefault(c => string.Equals(c.languageCode, languageCode, StringComparison.OrdinalIgnoreCase));
		}

		void Load(SmartCultureInfo culture)
		{
			XDocument doc = XDocument.Load(Path.Combine(folder, "Language." + culture.languageCode + ".resx"));
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (XElement data in doc.Root.Elements("data"))
				loaded[(string)data.Attribute("name")] = (string)data.Element("value") ?? "";
			texts = loaded;
			CurrentlyLoadedCulture = culture;
		}

		internal static void ResetForHost()
		{
			instance = null;
		}
	}
}
