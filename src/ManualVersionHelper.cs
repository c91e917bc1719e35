using UnityEngine;

public class ManualVersionHelper {

	// The manual in the game's language, else the English one, else null.
	public static ManualDataVO GetBestManual()
	{
		AvailableManualsVO manuals = AppState.Instance.AvailableManualsData;
		if (manuals == null || manuals.data == null)
		{
			return null;
		}
		string language = PrefsManager.GetGameLanguage();
		ManualDataVO best = manuals.data.Find(x => x.LanguageCode == language);
		if (best == null)
		{
			best = manuals.data.Find(x => x.LanguageCode == "en");
		}
		return best;
	}
}
