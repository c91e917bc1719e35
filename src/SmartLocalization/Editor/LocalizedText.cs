/*
 * Keeps a legacy UI Text showing the translation of localizedKey. Start caches the Text,
 * subscribes to OnChangeLanguage and applies the current language once. OnDestroy unsubscribes
 * only when HasInstance reports a live LanguageManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// RequireComponent guarantees that the GetComponent&lt;Text&gt; call in Start finds a
	/// component.
	/// </summary>
	[RequireComponent (typeof (Text))]
	public class LocalizedText : MonoBehaviour
	{
		private Text textObject;
		public string localizedKey = "INSERT_KEY_HERE";

		// Use this for initialization
		void Start()
		{
			textObject = GetComponent<Text>();
			var languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;

			OnChangeLanguage(languageManager);
		}

		// Cleanup on destruction
		void OnDestroy()
		{
			if (LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}

		void OnChangeLanguage(LanguageManager languageManager)
        {
            // An empty translation is shown as empty text.
            textObject.text = LanguageManager.Instance.GetTextValue (localizedKey);
        }
	}
}
