using UnityEngine;
using SmartLocalization;
using UnityEngine.Analytics;

public class InitialConfig : MonoBehaviour {

	public bool resetPlayerPrefsInEditor = true;

	void Start () {
	    CheckSendAnaliticsEvent();
		AppModel.Instance.CurrentVersionState();
		AppModel.Instance.NoOfInputSources();

		LoadGameLanguage();
	}

	void LoadGameLanguage()
	{
		if(PrefsManager.GetGameLanguage() == "undefined")
		{
			// We don't have a preferred language saved in PrefsManager, we need to determine device Language

			SmartCultureInfo deviceCultureTest = LanguageManager.Instance.GetDeviceCultureIfSupported();

	        if(deviceCultureTest != null)
	        {
	            PrefsManager.SetGameLanguage(deviceCultureTest.languageCode.ToLower());
	            LanguageManager.Instance.ChangeLanguage(deviceCultureTest);
	        }
	        else
	        {
	            LanguageManager.Instance.ChangeLanguage("en");
	        }
	    }
	    else
	    {
			// We have a language preference saved in PrefsManager, we load it
	        LanguageManager.Instance.ChangeLanguage(PrefsManager.GetGameLanguage());
	    }

		LanguageManager.SetDontDestroyOnLoad();
	}

	void CheckSendAnaliticsEvent()
	{
		//If it's not a fresh game - no need to use Analatics with TotalLost/TotalSaved = 0
		if(!PrefsManager.GetIsFreshGame())
		{
			return;
		}

		if(PrefsManager.GetTotalLostCivilians() > 0 || PrefsManager.GetTotalSavedCivilians() > 0)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("This is NOT a fresh game launch");
			}
			PrefsManager.SetIsFreshGame(false);
			return;
		}

		string eventName = "firstGameLaunched";
		string analaticsResult = Analytics.CustomEvent(eventName).ToString();
		if(Debug.isDebugBuild || Logging.IsEnabled)
		{
			Debug.LogFormat("AnaliticsEvent sent | <color=#D6912AFF>{0}</color> | RESULT: {1}",eventName,analaticsResult);
		}
		PrefsManager.SetIsFreshGame(false);
	}
}
