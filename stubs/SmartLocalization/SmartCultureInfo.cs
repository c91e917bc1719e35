// Stand-in for the SmartLocalization library's SmartCultureInfo: one language the game ships a file for.
namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public string englishName;

		public SmartCultureInfo(string languageCode, string englishName)
		{
			this.languageCode = languageCode;
			this.englishName = englishName;
		}
	}
}
